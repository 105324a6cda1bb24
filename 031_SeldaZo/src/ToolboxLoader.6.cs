/*
 * Builds two static lookup tables that map strings returned by ConditionSet.ShowStub to small
 * integer codes. AttachControl fills firstWrapper and SplitConfig fills propStoreList, each by
 * creating a fresh Dictionary<string, int> and then making 223 assignments whose values run from 0
 * to 222 in list order. Both methods pass the same arguments in the same order with the same
 * values, so, as long as ShowStub returns the same string for the same argument, the two tables
 * end up with equal contents while remaining separate objects. Neither method reads the other's
 * table, so they can run in either order, and calling one again throws away its previous table and
 * builds a new one.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    partial class ToolboxLoader :QueueProvider 
    {
        /// <summary>
        /// Rebuilds firstWrapper from scratch. Each line calls ShowStub with a fixed number to get
        /// a key and stores that line's position in the list as the value, so the result is a
        /// string-to-index table with values from 0 to 222. Writes go through the indexer rather
        /// than Add, so a key that comes back a second time does not throw. It replaces the earlier
        /// value instead, which means the table ends with at most 223 entries.
        /// </summary>
        private static void AttachControl() 
               {
               // The new dictionary is stored in the static field before any entry is added. Code
               // that reads firstWrapper while this method runs, or after ShowStub throws partway,
               // therefore sees a partly filled table rather than the previous one. No comparer is
               // given, so keys match by exact, case-sensitive ordinal string equality.
               firstWrapper = new System.Collections.Generic.Dictionary<string, int>();
               // Values are written as literals that happen to equal the line's position, starting
               // here at 0 and rising by one per line. Nothing renumbers them, so inserting or
               // removing a line in the middle leaves the values below it unchanged unless they
               // are edited by hand.
               firstWrapper[ConditionSet.ShowStub(31891)] = 0;
               // Dictionary does not allow a null key. If ShowStub returned null here or on any
               // later line, the write would throw ArgumentNullException, the method would stop,
               // and firstWrapper would keep only the entries written up to that point.
               firstWrapper[ConditionSet.ShowStub(31902)] = 1;
               // ShowStub(32098) is called again further down with the value 140. Because the
               // indexer overwrites, whenever both calls return the same string a lookup of that
               // key yields 140, not 13, and no key is left holding 13.
               firstWrapper[ConditionSet.ShowStub(31915)] = 2;
               firstWrapper[ConditionSet.ShowStub(31932)] = 3;
               firstWrapper[ConditionSet.ShowStub(31953)] = 4;
               firstWrapper[ConditionSet.ShowStub(31966)] = 5;
               firstWrapper[ConditionSet.ShowStub(31981)] = 6;
               firstWrapper[ConditionSet.ShowStub(32770)] = 7;
               firstWrapper[ConditionSet.ShowStub(32021)] = 8;
               firstWrapper[ConditionSet.ShowStub(32040)] = 9;
               firstWrapper[ConditionSet.ShowStub(32061)] = 10;
               firstWrapper[ConditionSet.ShowStub(32078)] = 11;
               firstWrapper[ConditionSet.ShowStub(32087)] = 12;
               firstWrapper[ConditionSet.ShowStub(32098)] = 13;
               firstWrapper[ConditionSet.ShowStub(32111)] = 14;
               firstWrapper[ConditionSet.ShowStub(32124)] = 15;
               firstWrapper[ConditionSet.ShowStub(32135)] = 16;
               firstWrapper[ConditionSet.ShowStub(32144)] = 17;
               firstWrapper[ConditionSet.ShowStub(32151)] = 18;
               firstWrapper[ConditionSet.ShowStub(32158)] = 19;
               firstWrapper[ConditionSet.ShowStub(32169)] = 20;
               firstWrapper[ConditionSet.ShowStub(32178)] = 21;
               firstWrapper[ConditionSet.ShowStub(32187)] = 22;
               firstWrapper[ConditionSet.ShowStub(32194)] = 23;
               firstWrapper[ConditionSet.ShowStub(32205)] = 24;
               firstWrapper[ConditionSet.ShowStub(32216)] = 25;
               firstWrapper[ConditionSet.ShowStub(32225)] = 26;
               firstWrapper[ConditionSet.ShowStub(32236)] = 27;
               firstWrapper[ConditionSet.ShowStub(32255)] = 28;
               firstWrapper[ConditionSet.ShowStub(32264)] = 29;
               firstWrapper[ConditionSet.ShowStub(32275)] = 30;
               firstWrapper[ConditionSet.ShowStub(32290)] = 31;
               firstWrapper[ConditionSet.ShowStub(32307)] = 32;
               firstWrapper[ConditionSet.ShowStub(32312)] = 33;
               firstWrapper[ConditionSet.ShowStub(32315)] = 34;
               firstWrapper[ConditionSet.ShowStub(32318)] = 35;
               firstWrapper[ConditionSet.ShowStub(32321)] = 36;
               firstWrapper[ConditionSet.ShowStub(32324)] = 37;
               firstWrapper[ConditionSet.ShowStub(32327)] = 38;
               firstWrapper[ConditionSet.ShowStub(32330)] = 39;
               // The value depends only on position, not on the argument. ShowStub(166) lands at
               // 40 because it is the forty-first assignment, even though its argument is far
               // below those of its neighbours.
               firstWrapper[ConditionSet.ShowStub(166)] = 40;
               firstWrapper[ConditionSet.ShowStub(32333)] = 41;
               firstWrapper[ConditionSet.ShowStub(32336)] = 42;
               firstWrapper[ConditionSet.ShowStub(32339)] = 43;
               firstWrapper[ConditionSet.ShowStub(32342)] = 44;
               firstWrapper[ConditionSet.ShowStub(32345)] = 45;
               firstWrapper[ConditionSet.ShowStub(32348)] = 46;
               firstWrapper[ConditionSet.ShowStub(32351)] = 47;
               firstWrapper[ConditionSet.ShowStub(32354)] = 48;
               firstWrapper[ConditionSet.ShowStub(32357)] = 49;
               firstWrapper[ConditionSet.ShowStub(32360)] = 50;
               firstWrapper[ConditionSet.ShowStub(32363)] = 51;
               firstWrapper[ConditionSet.ShowStub(32366)] = 52;
               firstWrapper[ConditionSet.ShowStub(32369)] = 53;
               // The pattern is the same as for the entry at 40. ShowStub(163) receives 54 from
               // its place in the list, and its out-of-sequence argument has no effect on the
               // stored value.
               firstWrapper[ConditionSet.ShowStub(163)] = 54;
               firstWrapper[ConditionSet.ShowStub(32372)] = 55;
               firstWrapper[ConditionSet.ShowStub(32375)] = 56;
               firstWrapper[ConditionSet.ShowStub(32378)] = 57;
               firstWrapper[ConditionSet.ShowStub(32381)] = 58;
               firstWrapper[ConditionSet.ShowStub(32384)] = 59;
               firstWrapper[ConditionSet.ShowStub(32407)] = 60;
               firstWrapper[ConditionSet.ShowStub(32426)] = 61;
               firstWrapper[ConditionSet.ShowStub(32451)] = 62;
               firstWrapper[ConditionSet.ShowStub(32474)] = 63;
               firstWrapper[ConditionSet.ShowStub(33192)] = 64;
               firstWrapper[ConditionSet.ShowStub(32514)] = 65;
               firstWrapper[ConditionSet.ShowStub(32517)] = 66;
               firstWrapper[ConditionSet.ShowStub(32520)] = 67;
               // 30634 here and 31032 three lines below also break the rising run of arguments,
               // yet they still take the next values in order, 68 and 71.
               firstWrapper[ConditionSet.ShowStub(30634)] = 68;
               firstWrapper[ConditionSet.ShowStub(32523)] = 69;
               firstWrapper[ConditionSet.ShowStub(32526)] = 70;
               firstWrapper[ConditionSet.ShowStub(31032)] = 71;
               firstWrapper[ConditionSet.ShowStub(32529)] = 72;
               firstWrapper[ConditionSet.ShowStub(32532)] = 73;
               firstWrapper[ConditionSet.ShowStub(32535)] = 74;
               firstWrapper[ConditionSet.ShowStub(32538)] = 75;
               firstWrapper[ConditionSet.ShowStub(32541)] = 76;
               firstWrapper[ConditionSet.ShowStub(32544)] = 77;
               firstWrapper[ConditionSet.ShowStub(32547)] = 78;
               firstWrapper[ConditionSet.ShowStub(32550)] = 79;
               firstWrapper[ConditionSet.ShowStub(32553)] = 80;
               firstWrapper[ConditionSet.ShowStub(32556)] = 81;
               firstWrapper[ConditionSet.ShowStub(32559)] = 82;
               firstWrapper[ConditionSet.ShowStub(32562)] = 83;
               firstWrapper[ConditionSet.ShowStub(32565)] = 84;
               firstWrapper[ConditionSet.ShowStub(32568)] = 85;
               firstWrapper[ConditionSet.ShowStub(32571)] = 86;
               firstWrapper[ConditionSet.ShowStub(32574)] = 87;
               firstWrapper[ConditionSet.ShowStub(32577)] = 88;
               firstWrapper[ConditionSet.ShowStub(32580)] = 89;
               firstWrapper[ConditionSet.ShowStub(32583)] = 90;
               firstWrapper[ConditionSet.ShowStub(32586)] = 91;
               firstWrapper[ConditionSet.ShowStub(32605)] = 92;
               firstWrapper[ConditionSet.ShowStub(32612)] = 93;
               firstWrapper[ConditionSet.ShowStub(32633)] = 94;
               // This is the first of seven calls with the argument 33004, at values 95, 97, 109,
               // 111, 112, 117 and 125. If ShowStub returns the same string each time, every later
               // call overwrites the one before and the key ends up mapped to 125. The values 95,
               // 97, 109, 111, 112 and 117 are then left with no key.
               firstWrapper[ConditionSet.ShowStub(33004)] = 95;
               // ShowStub(38978) sits between two 33004 calls and keeps 96 regardless of what
               // happens around it. An overwrite only changes the entry whose key is equal, never
               // its neighbours.
               firstWrapper[ConditionSet.ShowStub(38978)] = 96;
               // This is the second write for ShowStub(33004). With an equal key the number of
               // entries stays the same and only the stored value changes, here from 95 to 97.
               firstWrapper[ConditionSet.ShowStub(33004)] = 97;
               firstWrapper[ConditionSet.ShowStub(33017)] = 98;
               firstWrapper[ConditionSet.ShowStub(32725)] = 99;
               firstWrapper[ConditionSet.ShowStub(33046)] = 100;
               firstWrapper[ConditionSet.ShowStub(33127)] = 101;
               firstWrapper[ConditionSet.ShowStub(32924)] = 102;
               firstWrapper[ConditionSet.ShowStub(32937)] = 103;
               firstWrapper[ConditionSet.ShowStub(33214)] = 104;
               firstWrapper[ConditionSet.ShowStub(33144)] = 105;
               firstWrapper[ConditionSet.ShowStub(34238)] = 106;
               firstWrapper[ConditionSet.ShowStub(32845)] = 107;
               firstWrapper[ConditionSet.ShowStub(33446)] = 108;
               // Third write for 33004. The key now holds 109 until the writes at 111 and 112 just
               // below replace it again.
               firstWrapper[ConditionSet.ShowStub(33004)] = 109;
               firstWrapper[ConditionSet.ShowStub(34351)] = 110;
               firstWrapper[ConditionSet.ShowStub(33004)] = 111;
               // After this line the 33004 key holds 112. Two more writes for it, at values 117
               // and 125, follow later in the list.
               firstWrapper[ConditionSet.ShowStub(33004)] = 112;
               firstWrapper[ConditionSet.ShowStub(32495)] = 113;
               // 32000 is another argument outside the rising order, yet it simply takes the next
               // value, 114.
               firstWrapper[ConditionSet.ShowStub(32000)] = 114;
               firstWrapper[ConditionSet.ShowStub(32793)] = 115;
               firstWrapper[ConditionSet.ShowStub(33071)] = 116;
               // Sixth write for 33004, moving that key's value from 112 to 117.
               firstWrapper[ConditionSet.ShowStub(33004)] = 117;
               firstWrapper[ConditionSet.ShowStub(32911)] = 118;
               firstWrapper[ConditionSet.ShowStub(33379)] = 119;
               firstWrapper[ConditionSet.ShowStub(33235)] = 120;
               firstWrapper[ConditionSet.ShowStub(33599)] = 121;
               firstWrapper[ConditionSet.ShowStub(34703)] = 122;
               firstWrapper[ConditionSet.ShowStub(32872)] = 123;
               firstWrapper[ConditionSet.ShowStub(33524)] = 124;
               // Last write for ShowStub(33004), so a lookup of that key after the method returns
               // gives 125, provided all seven calls produce the same string.
               firstWrapper[ConditionSet.ShowStub(33004)] = 125;
               firstWrapper[ConditionSet.ShowStub(34816)] = 126;
               firstWrapper[ConditionSet.ShowStub(34332)] = 127;
               firstWrapper[ConditionSet.ShowStub(32654)] = 128;
               firstWrapper[ConditionSet.ShowStub(32675)] = 129;
               firstWrapper[ConditionSet.ShowStub(32684)] = 130;
               firstWrapper[ConditionSet.ShowStub(32753)] = 131;
               firstWrapper[ConditionSet.ShowStub(32718)] = 132;
               firstWrapper[ConditionSet.ShowStub(33704)] = 133;
               firstWrapper[ConditionSet.ShowStub(32738)] = 134;
               firstWrapper[ConditionSet.ShowStub(33289)] = 135;
               firstWrapper[ConditionSet.ShowStub(33880)] = 136;
               firstWrapper[ConditionSet.ShowStub(33397)] = 137;
               firstWrapper[ConditionSet.ShowStub(32818)] = 138;
               firstWrapper[ConditionSet.ShowStub(33573)] = 139;
               // This repeats ShowStub(32098) from the entry at 13. Because it comes later, this
               // write decides the key's final value, 140.
               firstWrapper[ConditionSet.ShowStub(32098)] = 140;
               firstWrapper[ConditionSet.ShowStub(33797)] = 141;
               firstWrapper[ConditionSet.ShowStub(33246)] = 142;
               firstWrapper[ConditionSet.ShowStub(33723)] = 143;
               firstWrapper[ConditionSet.ShowStub(33640)] = 144;
               firstWrapper[ConditionSet.ShowStub(33774)] = 145;
               firstWrapper[ConditionSet.ShowStub(33853)] = 146;
               firstWrapper[ConditionSet.ShowStub(33203)] = 147;
               firstWrapper[ConditionSet.ShowStub(33594)] = 148;
               firstWrapper[ConditionSet.ShowStub(32985)] = 149;
               firstWrapper[ConditionSet.ShowStub(32956)] = 150;
               firstWrapper[ConditionSet.ShowStub(33315)] = 151;
               firstWrapper[ConditionSet.ShowStub(33550)] = 152;
               firstWrapper[ConditionSet.ShowStub(33451)] = 153;
               firstWrapper[ConditionSet.ShowStub(33098)] = 154;
               firstWrapper[ConditionSet.ShowStub(33670)] = 155;
               firstWrapper[ConditionSet.ShowStub(33625)] = 156;
               firstWrapper[ConditionSet.ShowStub(33747)] = 157;
               firstWrapper[ConditionSet.ShowStub(33167)] = 158;
               firstWrapper[ConditionSet.ShowStub(33954)] = 159;
               firstWrapper[ConditionSet.ShowStub(33899)] = 160;
               firstWrapper[ConditionSet.ShowStub(33912)] = 161;
               firstWrapper[ConditionSet.ShowStub(33978)] = 162;
               firstWrapper[ConditionSet.ShowStub(33935)] = 163;
               firstWrapper[ConditionSet.ShowStub(33967)] = 164;
               firstWrapper[ConditionSet.ShowStub(33392)] = 165;
               firstWrapper[ConditionSet.ShowStub(33991)] = 166;
               firstWrapper[ConditionSet.ShowStub(34063)] = 167;
               firstWrapper[ConditionSet.ShowStub(34008)] = 168;
               firstWrapper[ConditionSet.ShowStub(34021)] = 169;
               firstWrapper[ConditionSet.ShowStub(34044)] = 170;
               firstWrapper[ConditionSet.ShowStub(34131)] = 171;
               firstWrapper[ConditionSet.ShowStub(34076)] = 172;
               firstWrapper[ConditionSet.ShowStub(34089)] = 173;
               firstWrapper[ConditionSet.ShowStub(34112)] = 174;
               firstWrapper[ConditionSet.ShowStub(33618)] = 175;
               firstWrapper[ConditionSet.ShowStub(34144)] = 176;
               firstWrapper[ConditionSet.ShowStub(34212)] = 177;
               firstWrapper[ConditionSet.ShowStub(34157)] = 178;
               firstWrapper[ConditionSet.ShowStub(34170)] = 179;
               firstWrapper[ConditionSet.ShowStub(34225)] = 180;
               firstWrapper[ConditionSet.ShowStub(34193)] = 181;
               firstWrapper[ConditionSet.ShowStub(33836)] = 182;
               firstWrapper[ConditionSet.ShowStub(33433)] = 183;
               firstWrapper[ConditionSet.ShowStub(34306)] = 184;
               firstWrapper[ConditionSet.ShowStub(34251)] = 185;
               firstWrapper[ConditionSet.ShowStub(34264)] = 186;
               firstWrapper[ConditionSet.ShowStub(34287)] = 187;
               firstWrapper[ConditionSet.ShowStub(34319)] = 188;
               firstWrapper[ConditionSet.ShowStub(33659)] = 189;
               firstWrapper[ConditionSet.ShowStub(33529)] = 190;
               firstWrapper[ConditionSet.ShowStub(34419)] = 191;
               firstWrapper[ConditionSet.ShowStub(34364)] = 192;
               firstWrapper[ConditionSet.ShowStub(34377)] = 193;
               firstWrapper[ConditionSet.ShowStub(34443)] = 194;
               firstWrapper[ConditionSet.ShowStub(34400)] = 195;
               firstWrapper[ConditionSet.ShowStub(34432)] = 196;
               firstWrapper[ConditionSet.ShowStub(33476)] = 197;
               firstWrapper[ConditionSet.ShowStub(34456)] = 198;
               firstWrapper[ConditionSet.ShowStub(34528)] = 199;
               firstWrapper[ConditionSet.ShowStub(34473)] = 200;
               firstWrapper[ConditionSet.ShowStub(34486)] = 201;
               firstWrapper[ConditionSet.ShowStub(34509)] = 202;
               firstWrapper[ConditionSet.ShowStub(34596)] = 203;
               firstWrapper[ConditionSet.ShowStub(34541)] = 204;
               firstWrapper[ConditionSet.ShowStub(34554)] = 205;
               firstWrapper[ConditionSet.ShowStub(34577)] = 206;
               firstWrapper[ConditionSet.ShowStub(33829)] = 207;
               firstWrapper[ConditionSet.ShowStub(34609)] = 208;
               firstWrapper[ConditionSet.ShowStub(34677)] = 209;
               firstWrapper[ConditionSet.ShowStub(34622)] = 210;
               firstWrapper[ConditionSet.ShowStub(34635)] = 211;
               firstWrapper[ConditionSet.ShowStub(34690)] = 212;
               firstWrapper[ConditionSet.ShowStub(34658)] = 213;
               firstWrapper[ConditionSet.ShowStub(33691)] = 214;
               firstWrapper[ConditionSet.ShowStub(33511)] = 215;
               firstWrapper[ConditionSet.ShowStub(34771)] = 216;
               firstWrapper[ConditionSet.ShowStub(34716)] = 217;
               firstWrapper[ConditionSet.ShowStub(34729)] = 218;
               firstWrapper[ConditionSet.ShowStub(34752)] = 219;
               firstWrapper[ConditionSet.ShowStub(34784)] = 220;
               firstWrapper[ConditionSet.ShowStub(33736)] = 221;
               // Last entry, value 222. The table ends with 223 entries minus one for each write
               // whose key was already present. When ShowStub returns equal strings for equal
               // arguments, the six repeat 33004 calls and the one repeat 32098 call account for
               // seven of those.
               firstWrapper[ConditionSet.ShowStub(34797)] = 222;
        }
        /// <summary>
        /// Rebuilds propStoreList with the same argument and value sequence that AttachControl uses
        /// for firstWrapper, but into a dictionary of its own. A later change to one table
        /// therefore does not show in the other. Any edit to one list has to be repeated in the
        /// other wherever code relies on the two tables agreeing on a key's value.
        /// </summary>
        private static void SplitConfig() 
               {
               // As in AttachControl, the field receives the new empty dictionary first. The
               // previous propStoreList is dropped at once, and readers in between see partial
               // content. The default ordinal, case-sensitive string comparison applies.
               propStoreList = new System.Collections.Generic.Dictionary<string, int>();
               // Values again start at 0 and increase by one per line, matching the position
               // numbering of firstWrapper entry for entry.
               propStoreList[ConditionSet.ShowStub(31891)] = 0;
               propStoreList[ConditionSet.ShowStub(31902)] = 1;
               propStoreList[ConditionSet.ShowStub(31915)] = 2;
               propStoreList[ConditionSet.ShowStub(31932)] = 3;
               propStoreList[ConditionSet.ShowStub(31953)] = 4;
               propStoreList[ConditionSet.ShowStub(31966)] = 5;
               propStoreList[ConditionSet.ShowStub(31981)] = 6;
               propStoreList[ConditionSet.ShowStub(32770)] = 7;
               propStoreList[ConditionSet.ShowStub(32021)] = 8;
               propStoreList[ConditionSet.ShowStub(32040)] = 9;
               propStoreList[ConditionSet.ShowStub(32061)] = 10;
               propStoreList[ConditionSet.ShowStub(32078)] = 11;
               propStoreList[ConditionSet.ShowStub(32087)] = 12;
               // This table has the same repeated key as firstWrapper. ShowStub(32098) is written
               // with 13 here and with 140 further down, and the later write wins.
               propStoreList[ConditionSet.ShowStub(32098)] = 13;
               propStoreList[ConditionSet.ShowStub(32111)] = 14;
               propStoreList[ConditionSet.ShowStub(32124)] = 15;
               propStoreList[ConditionSet.ShowStub(32135)] = 16;
               propStoreList[ConditionSet.ShowStub(32144)] = 17;
               propStoreList[ConditionSet.ShowStub(32151)] = 18;
               propStoreList[ConditionSet.ShowStub(32158)] = 19;
               propStoreList[ConditionSet.ShowStub(32169)] = 20;
               propStoreList[ConditionSet.ShowStub(32178)] = 21;
               propStoreList[ConditionSet.ShowStub(32187)] = 22;
               propStoreList[ConditionSet.ShowStub(32194)] = 23;
               propStoreList[ConditionSet.ShowStub(32205)] = 24;
               propStoreList[ConditionSet.ShowStub(32216)] = 25;
               propStoreList[ConditionSet.ShowStub(32225)] = 26;
               propStoreList[ConditionSet.ShowStub(32236)] = 27;
               propStoreList[ConditionSet.ShowStub(32255)] = 28;
               propStoreList[ConditionSet.ShowStub(32264)] = 29;
               propStoreList[ConditionSet.ShowStub(32275)] = 30;
               propStoreList[ConditionSet.ShowStub(32290)] = 31;
               propStoreList[ConditionSet.ShowStub(32307)] = 32;
               propStoreList[ConditionSet.ShowStub(32312)] = 33;
               propStoreList[ConditionSet.ShowStub(32315)] = 34;
               propStoreList[ConditionSet.ShowStub(32318)] = 35;
               propStoreList[ConditionSet.ShowStub(32321)] = 36;
               propStoreList[ConditionSet.ShowStub(32324)] = 37;
               propStoreList[ConditionSet.ShowStub(32327)] = 38;
               propStoreList[ConditionSet.ShowStub(32330)] = 39;
               // ShowStub(166) again gets 40 from its position, identical to its entry in
               // firstWrapper.
               propStoreList[ConditionSet.ShowStub(166)] = 40;
               propStoreList[ConditionSet.ShowStub(32333)] = 41;
               propStoreList[ConditionSet.ShowStub(32336)] = 42;
               propStoreList[ConditionSet.ShowStub(32339)] = 43;
               propStoreList[ConditionSet.ShowStub(32342)] = 44;
               propStoreList[ConditionSet.ShowStub(32345)] = 45;
               propStoreList[ConditionSet.ShowStub(32348)] = 46;
               propStoreList[ConditionSet.ShowStub(32351)] = 47;
               propStoreList[ConditionSet.ShowStub(32354)] = 48;
               propStoreList[ConditionSet.ShowStub(32357)] = 49;
               propStoreList[ConditionSet.ShowStub(32360)] = 50;
               propStoreList[ConditionSet.ShowStub(32363)] = 51;
               propStoreList[ConditionSet.ShowStub(32366)] = 52;
               propStoreList[ConditionSet.ShowStub(32369)] = 53;
               propStoreList[ConditionSet.ShowStub(163)] = 54;
               propStoreList[ConditionSet.ShowStub(32372)] = 55;
               propStoreList[ConditionSet.ShowStub(32375)] = 56;
               propStoreList[ConditionSet.ShowStub(32378)] = 57;
               propStoreList[ConditionSet.ShowStub(32381)] = 58;
               propStoreList[ConditionSet.ShowStub(32384)] = 59;
               propStoreList[ConditionSet.ShowStub(32407)] = 60;
               propStoreList[ConditionSet.ShowStub(32426)] = 61;
               propStoreList[ConditionSet.ShowStub(32451)] = 62;
               propStoreList[ConditionSet.ShowStub(32474)] = 63;
               propStoreList[ConditionSet.ShowStub(33192)] = 64;
               propStoreList[ConditionSet.ShowStub(32514)] = 65;
               propStoreList[ConditionSet.ShowStub(32517)] = 66;
               propStoreList[ConditionSet.ShowStub(32520)] = 67;
               // 30634 here and 31032 three lines below keep 68 and 71 in this table as well, so a
               // value read from either table for these keys is the same.
               propStoreList[ConditionSet.ShowStub(30634)] = 68;
               propStoreList[ConditionSet.ShowStub(32523)] = 69;
               propStoreList[ConditionSet.ShowStub(32526)] = 70;
               propStoreList[ConditionSet.ShowStub(31032)] = 71;
               propStoreList[ConditionSet.ShowStub(32529)] = 72;
               propStoreList[ConditionSet.ShowStub(32532)] = 73;
               propStoreList[ConditionSet.ShowStub(32535)] = 74;
               propStoreList[ConditionSet.ShowStub(32538)] = 75;
               propStoreList[ConditionSet.ShowStub(32541)] = 76;
               propStoreList[ConditionSet.ShowStub(32544)] = 77;
               propStoreList[ConditionSet.ShowStub(32547)] = 78;
               propStoreList[ConditionSet.ShowStub(32550)] = 79;
               propStoreList[ConditionSet.ShowStub(32553)] = 80;
               propStoreList[ConditionSet.ShowStub(32556)] = 81;
               propStoreList[ConditionSet.ShowStub(32559)] = 82;
               propStoreList[ConditionSet.ShowStub(32562)] = 83;
               propStoreList[ConditionSet.ShowStub(32565)] = 84;
               propStoreList[ConditionSet.ShowStub(32568)] = 85;
               propStoreList[ConditionSet.ShowStub(32571)] = 86;
               propStoreList[ConditionSet.ShowStub(32574)] = 87;
               propStoreList[ConditionSet.ShowStub(32577)] = 88;
               propStoreList[ConditionSet.ShowStub(32580)] = 89;
               propStoreList[ConditionSet.ShowStub(32583)] = 90;
               propStoreList[ConditionSet.ShowStub(32586)] = 91;
               propStoreList[ConditionSet.ShowStub(32605)] = 92;
               propStoreList[ConditionSet.ShowStub(32612)] = 93;
               propStoreList[ConditionSet.ShowStub(32633)] = 94;
               // This is the first of the seven ShowStub(33004) writes in this table, at values
               // 95, 97, 109, 111, 112, 117 and 125. The last of them, 125, is what lookups see.
               propStoreList[ConditionSet.ShowStub(33004)] = 95;
               propStoreList[ConditionSet.ShowStub(38978)] = 96;
               // Second write for the 33004 key. The entry count stays the same and its value
               // moves from 95 to 97, with ShowStub(38978) above it untouched at 96.
               propStoreList[ConditionSet.ShowStub(33004)] = 97;
               propStoreList[ConditionSet.ShowStub(33017)] = 98;
               propStoreList[ConditionSet.ShowStub(32725)] = 99;
               propStoreList[ConditionSet.ShowStub(33046)] = 100;
               propStoreList[ConditionSet.ShowStub(33127)] = 101;
               propStoreList[ConditionSet.ShowStub(32924)] = 102;
               propStoreList[ConditionSet.ShowStub(32937)] = 103;
               propStoreList[ConditionSet.ShowStub(33214)] = 104;
               propStoreList[ConditionSet.ShowStub(33144)] = 105;
               propStoreList[ConditionSet.ShowStub(34238)] = 106;
               propStoreList[ConditionSet.ShowStub(32845)] = 107;
               propStoreList[ConditionSet.ShowStub(33446)] = 108;
               // Another overwrite of the 33004 key. Between here and the write at 125 its value
               // changes four more times.
               propStoreList[ConditionSet.ShowStub(33004)] = 109;
               propStoreList[ConditionSet.ShowStub(34351)] = 110;
               propStoreList[ConditionSet.ShowStub(33004)] = 111;
               // These are back-to-back writes for the same key. The line above stores 111 and
               // this one immediately replaces it with 112.
               propStoreList[ConditionSet.ShowStub(33004)] = 112;
               propStoreList[ConditionSet.ShowStub(32495)] = 113;
               propStoreList[ConditionSet.ShowStub(32000)] = 114;
               propStoreList[ConditionSet.ShowStub(32793)] = 115;
               propStoreList[ConditionSet.ShowStub(33071)] = 116;
               // The 33004 key moves to 117 here and stays there until the write at 125.
               propStoreList[ConditionSet.ShowStub(33004)] = 117;
               propStoreList[ConditionSet.ShowStub(32911)] = 118;
               propStoreList[ConditionSet.ShowStub(33379)] = 119;
               propStoreList[ConditionSet.ShowStub(33235)] = 120;
               propStoreList[ConditionSet.ShowStub(33599)] = 121;
               propStoreList[ConditionSet.ShowStub(34703)] = 122;
               propStoreList[ConditionSet.ShowStub(32872)] = 123;
               propStoreList[ConditionSet.ShowStub(33524)] = 124;
               // Final 33004 write in propStoreList, leaving that key at 125 just as in
               // firstWrapper.
               propStoreList[ConditionSet.ShowStub(33004)] = 125;
               propStoreList[ConditionSet.ShowStub(34816)] = 126;
               propStoreList[ConditionSet.ShowStub(34332)] = 127;
               propStoreList[ConditionSet.ShowStub(32654)] = 128;
               propStoreList[ConditionSet.ShowStub(32675)] = 129;
               propStoreList[ConditionSet.ShowStub(32684)] = 130;
               propStoreList[ConditionSet.ShowStub(32753)] = 131;
               propStoreList[ConditionSet.ShowStub(32718)] = 132;
               propStoreList[ConditionSet.ShowStub(33704)] = 133;
               propStoreList[ConditionSet.ShowStub(32738)] = 134;
               propStoreList[ConditionSet.ShowStub(33289)] = 135;
               propStoreList[ConditionSet.ShowStub(33880)] = 136;
               propStoreList[ConditionSet.ShowStub(33397)] = 137;
               propStoreList[ConditionSet.ShowStub(32818)] = 138;
               propStoreList[ConditionSet.ShowStub(33573)] = 139;
               // Second ShowStub(32098) write. The key's value changes from 13 to 140, and the
               // entry count does not grow.
               propStoreList[ConditionSet.ShowStub(32098)] = 140;
               propStoreList[ConditionSet.ShowStub(33797)] = 141;
               propStoreList[ConditionSet.ShowStub(33246)] = 142;
               propStoreList[ConditionSet.ShowStub(33723)] = 143;
               propStoreList[ConditionSet.ShowStub(33640)] = 144;
               propStoreList[ConditionSet.ShowStub(33774)] = 145;
               propStoreList[ConditionSet.ShowStub(33853)] = 146;
               propStoreList[ConditionSet.ShowStub(33203)] = 147;
               propStoreList[ConditionSet.ShowStub(33594)] = 148;
               propStoreList[ConditionSet.ShowStub(32985)] = 149;
               propStoreList[ConditionSet.ShowStub(32956)] = 150;
               propStoreList[ConditionSet.ShowStub(33315)] = 151;
               propStoreList[ConditionSet.ShowStub(33550)] = 152;
               propStoreList[ConditionSet.ShowStub(33451)] = 153;
               propStoreList[ConditionSet.ShowStub(33098)] = 154;
               propStoreList[ConditionSet.ShowStub(33670)] = 155;
               propStoreList[ConditionSet.ShowStub(33625)] = 156;
               propStoreList[ConditionSet.ShowStub(33747)] = 157;
               propStoreList[ConditionSet.ShowStub(33167)] = 158;
               propStoreList[ConditionSet.ShowStub(33954)] = 159;
               propStoreList[ConditionSet.ShowStub(33899)] = 160;
               propStoreList[ConditionSet.ShowStub(33912)] = 161;
               propStoreList[ConditionSet.ShowStub(33978)] = 162;
               propStoreList[ConditionSet.ShowStub(33935)] = 163;
               propStoreList[ConditionSet.ShowStub(33967)] = 164;
               propStoreList[ConditionSet.ShowStub(33392)] = 165;
               propStoreList[ConditionSet.ShowStub(33991)] = 166;
               propStoreList[ConditionSet.ShowStub(34063)] = 167;
               propStoreList[ConditionSet.ShowStub(34008)] = 168;
               propStoreList[ConditionSet.ShowStub(34021)] = 169;
               propStoreList[ConditionSet.ShowStub(34044)] = 170;
               propStoreList[ConditionSet.ShowStub(34131)] = 171;
               propStoreList[ConditionSet.ShowStub(34076)] = 172;
               propStoreList[ConditionSet.ShowStub(34089)] = 173;
               propStoreList[ConditionSet.ShowStub(34112)] = 174;
               propStoreList[ConditionSet.ShowStub(33618)] = 175;
               propStoreList[ConditionSet.ShowStub(34144)] = 176;
               propStoreList[ConditionSet.ShowStub(34212)] = 177;
               propStoreList[ConditionSet.ShowStub(34157)] = 178;
               propStoreList[ConditionSet.ShowStub(34170)] = 179;
               propStoreList[ConditionSet.ShowStub(34225)] = 180;
               propStoreList[ConditionSet.ShowStub(34193)] = 181;
               propStoreList[ConditionSet.ShowStub(33836)] = 182;
               propStoreList[ConditionSet.ShowStub(33433)] = 183;
               propStoreList[ConditionSet.ShowStub(34306)] = 184;
               propStoreList[ConditionSet.ShowStub(34251)] = 185;
               propStoreList[ConditionSet.ShowStub(34264)] = 186;
               propStoreList[ConditionSet.ShowStub(34287)] = 187;
               propStoreList[ConditionSet.ShowStub(34319)] = 188;
               propStoreList[ConditionSet.ShowStub(33659)] = 189;
               propStoreList[ConditionSet.ShowStub(33529)] = 190;
               propStoreList[ConditionSet.ShowStub(34419)] = 191;
               propStoreList[ConditionSet.ShowStub(34364)] = 192;
               propStoreList[ConditionSet.ShowStub(34377)] = 193;
               propStoreList[ConditionSet.ShowStub(34443)] = 194;
               propStoreList[ConditionSet.ShowStub(34400)] = 195;
               propStoreList[ConditionSet.ShowStub(34432)] = 196;
               propStoreList[ConditionSet.ShowStub(33476)] = 197;
               propStoreList[ConditionSet.ShowStub(34456)] = 198;
               propStoreList[ConditionSet.ShowStub(34528)] = 199;
               propStoreList[ConditionSet.ShowStub(34473)] = 200;
               propStoreList[ConditionSet.ShowStub(34486)] = 201;
               propStoreList[ConditionSet.ShowStub(34509)] = 202;
               propStoreList[ConditionSet.ShowStub(34596)] = 203;
               propStoreList[ConditionSet.ShowStub(34541)] = 204;
               propStoreList[ConditionSet.ShowStub(34554)] = 205;
               propStoreList[ConditionSet.ShowStub(34577)] = 206;
               propStoreList[ConditionSet.ShowStub(33829)] = 207;
               propStoreList[ConditionSet.ShowStub(34609)] = 208;
               propStoreList[ConditionSet.ShowStub(34677)] = 209;
               propStoreList[ConditionSet.ShowStub(34622)] = 210;
               propStoreList[ConditionSet.ShowStub(34635)] = 211;
               propStoreList[ConditionSet.ShowStub(34690)] = 212;
               propStoreList[ConditionSet.ShowStub(34658)] = 213;
               propStoreList[ConditionSet.ShowStub(33691)] = 214;
               propStoreList[ConditionSet.ShowStub(33511)] = 215;
               propStoreList[ConditionSet.ShowStub(34771)] = 216;
               propStoreList[ConditionSet.ShowStub(34716)] = 217;
               propStoreList[ConditionSet.ShowStub(34729)] = 218;
               propStoreList[ConditionSet.ShowStub(34752)] = 219;
               propStoreList[ConditionSet.ShowStub(34784)] = 220;
               propStoreList[ConditionSet.ShowStub(33736)] = 221;
               // Final entry, 222. Because a repeated key only overwrites, the entry count is 223
               // minus the number of writes whose key was already present. Both tables lose the
               // same entries to the same repeats.
               propStoreList[ConditionSet.ShowStub(34797)] = 222;
        }
    }
}
