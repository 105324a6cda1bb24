/*
 * Builds two static lookup tables on ToolboxLoader that map strings to integers. Each method
 * allocates a fresh Dictionary<string, int> and stores 223 entries, with keys produced by
 * ConditionSet.ShowStub and values running from 0 to 222 in the order the lines appear.
 * FormatDockingPane fills dataCollection and OpenServer fills messageID, and both pass the same
 * ShowStub arguments in the same order. Every entry is written through the indexer rather than
 * Add, so a key produced twice keeps only its last value instead of throwing. Either method
 * replaces whatever table its field held before, so calling it again rebuilds the table rather
 * than merging into it.
 */
using System.Windows;
using System.Collections.Generic;

namespace SeldaZo {
    internal partial class ToolboxLoader : QueueProvider {
        /// <summary>
        /// Rebuilds dataCollection as a table from each string ShowStub returns to that line's
        /// position in the list, counting from 0. Because the method is private and static, only
        /// code inside ToolboxLoader can call it, including the other parts of this partial class.
        /// The result lives in the shared static field rather than in any instance, so every caller
        /// in the class sees the table this method leaves behind.
        /// </summary>
        private static void FormatDockingPane() {
            // The new dictionary is assigned to the field before any entry is written, so the
            // previous table is dropped, not cleared. Code still holding a reference to the old
            // dictionary keeps seeing the old entries.
            ToolboxLoader.dataCollection = new System.Collections.Generic.Dictionary<string, int>();
            // Each line stores its value through the indexer. A new key is added and an existing
            // key is overwritten without error. A null key makes Dictionary throw
            // ArgumentNullException, which leaves the field holding a table with only the entries
            // written before the failing line.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31891)] = 0;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31902)] = 1;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31915)] = 2;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31932)] = 3;
            // The values rise by exactly one per line from 0, so the value on any line equals the
            // number of assignments above it. Inserting or removing a line shifts every later
            // value by one. To keep existing numbers stable, append new entries after the last
            // one.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31953)] = 4;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31966)] = 5;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31981)] = 6;
            // The value comes from the line's position, not from the argument. ShowStub(32770) is
            // the eighth assignment, so its key maps to 7, even though its argument is larger than
            // those on the lines around it.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32770)] = 7;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32021)] = 8;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32040)] = 9;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32061)] = 10;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32078)] = 11;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32087)] = 12;
            // The same argument, 32098, is used again further down for value 140. If ShowStub
            // returns equal strings for equal arguments, that later write replaces this one, and
            // the key reads 140, not 13, once the method finishes.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32098)] = 13;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32111)] = 14;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32124)] = 15;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32135)] = 16;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32144)] = 17;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32151)] = 18;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32158)] = 19;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32169)] = 20;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32178)] = 21;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32187)] = 22;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32194)] = 23;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32205)] = 24;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32216)] = 25;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32225)] = 26;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32236)] = 27;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32255)] = 28;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32264)] = 29;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32275)] = 30;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32290)] = 31;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32307)] = 32;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32312)] = 33;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32315)] = 34;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32318)] = 35;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32321)] = 36;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32324)] = 37;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32327)] = 38;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32330)] = 39;
            // The arguments are neither ascending nor close together, and only the order of lines
            // decides the values. This entry gets 40 because forty assignments come before it.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(166)] = 40;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32333)] = 41;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32336)] = 42;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32339)] = 43;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32342)] = 44;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32345)] = 45;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32348)] = 46;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32351)] = 47;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32354)] = 48;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32357)] = 49;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32360)] = 50;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32363)] = 51;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32366)] = 52;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32369)] = 53;
            // Another argument well apart from its neighbours. Its value, 54, again follows purely
            // from its place in the sequence.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(163)] = 54;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32372)] = 55;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32375)] = 56;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32378)] = 57;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32381)] = 58;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32384)] = 59;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32407)] = 60;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32426)] = 61;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32451)] = 62;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32474)] = 63;
            // Arguments can jump forward and back between lines (33192 here, then 32514 next).
            // Reordering lines to sort them by argument would change the integer attached to
            // nearly every key.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33192)] = 64;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32514)] = 65;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32517)] = 66;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32520)] = 67;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(30634)] = 68;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32523)] = 69;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32526)] = 70;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(31032)] = 71;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32529)] = 72;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32532)] = 73;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32535)] = 74;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32538)] = 75;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32541)] = 76;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32544)] = 77;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32547)] = 78;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32550)] = 79;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32553)] = 80;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32556)] = 81;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32559)] = 82;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32562)] = 83;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32565)] = 84;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32568)] = 85;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32571)] = 86;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32574)] = 87;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32577)] = 88;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32580)] = 89;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32583)] = 90;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32586)] = 91;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32605)] = 92;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32612)] = 93;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32633)] = 94;
            // This is the first of seven writes with ShowStub(33004), for the values 95, 97, 109,
            // 111, 112, 117 and 125. If ShowStub is consistent for a given argument, each later
            // write replaces the earlier one. That key finally holds 125, and 95, 97, 109, 111,
            // 112 and 117 cannot be reached through it.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 95;
            // The count keeps rising by one per line between the repeated keys, so this entry is
            // 96 regardless of what happens to the neighbouring repeated key.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(38978)] = 96;
            // Second write of the ShowStub(33004) key, briefly setting it to 97 until the next
            // repetition further down.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 97;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33017)] = 98;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32725)] = 99;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33046)] = 100;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33127)] = 101;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32924)] = 102;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32937)] = 103;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33214)] = 104;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33144)] = 105;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34238)] = 106;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32845)] = 107;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33446)] = 108;
            // Third write of the ShowStub(33004) key, value 109, again replaced later in the
            // method.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 109;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34351)] = 110;
            // Here and on the next line the same key is written twice in a row. The 111 stored
            // here is replaced immediately by 112.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 111;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 112;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32495)] = 113;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32000)] = 114;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32793)] = 115;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33071)] = 116;
            // Sixth write of the ShowStub(33004) key, value 117, still not the final one.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 117;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32911)] = 118;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33379)] = 119;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33235)] = 120;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33599)] = 121;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34703)] = 122;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32872)] = 123;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33524)] = 124;
            // Last write of the ShowStub(33004) key. Assuming ShowStub is consistent for a given
            // argument, 125 is the value that key holds in the finished table.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33004)] = 125;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34816)] = 126;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34332)] = 127;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32654)] = 128;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32675)] = 129;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32684)] = 130;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32753)] = 131;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32718)] = 132;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33704)] = 133;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32738)] = 134;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33289)] = 135;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33880)] = 136;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33397)] = 137;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32818)] = 138;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33573)] = 139;
            // Second write of the key first set to 13 near the top of the method. From here on
            // that key reads 140. With these seven repeated lines (six for 33004, one for 32098),
            // the table ends with at most 216 entries, given consistent ShowStub results. It has
            // fewer if different arguments happen to yield equal strings.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32098)] = 140;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33797)] = 141;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33246)] = 142;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33723)] = 143;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33640)] = 144;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33774)] = 145;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33853)] = 146;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33203)] = 147;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33594)] = 148;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32985)] = 149;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(32956)] = 150;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33315)] = 151;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33550)] = 152;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33451)] = 153;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33098)] = 154;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33670)] = 155;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33625)] = 156;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33747)] = 157;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33167)] = 158;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33954)] = 159;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33899)] = 160;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33912)] = 161;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33978)] = 162;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33935)] = 163;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33967)] = 164;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33392)] = 165;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33991)] = 166;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34063)] = 167;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34008)] = 168;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34021)] = 169;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34044)] = 170;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34131)] = 171;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34076)] = 172;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34089)] = 173;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34112)] = 174;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33618)] = 175;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34144)] = 176;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34212)] = 177;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34157)] = 178;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34170)] = 179;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34225)] = 180;
            // Nearing the end of the list, the values still follow line order exactly: 190 here
            // because 190 assignments precede it.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34193)] = 181;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33836)] = 182;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33433)] = 183;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34306)] = 184;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34251)] = 185;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34264)] = 186;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34287)] = 187;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34319)] = 188;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33659)] = 189;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33529)] = 190;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34419)] = 191;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34364)] = 192;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34377)] = 193;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34443)] = 194;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34400)] = 195;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34432)] = 196;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33476)] = 197;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34456)] = 198;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34528)] = 199;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34473)] = 200;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34486)] = 201;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34509)] = 202;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34596)] = 203;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34541)] = 204;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34554)] = 205;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34577)] = 206;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33829)] = 207;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34609)] = 208;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34677)] = 209;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34622)] = 210;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34635)] = 211;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34690)] = 212;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34658)] = 213;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33691)] = 214;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33511)] = 215;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34771)] = 216;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34716)] = 217;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34729)] = 218;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34752)] = 219;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34784)] = 220;
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(33736)] = 221;
            // Final entry, so every stored value lies between 0 and 222. Looking up a string none
            // of these calls produced finds nothing: the Dictionary indexer throws
            // KeyNotFoundException, while TryGetValue returns false.
            ToolboxLoader.dataCollection[ConditionSet.ShowStub(34797)] = 222;
        }
        /// <summary>
        /// Builds messageID with the same ShowStub arguments, in the same order and with the same
        /// values, as FormatDockingPane uses for dataCollection. It writes into a separate
        /// Dictionary, so changing an entry in one table leaves the other untouched. If a string
        /// must carry the same integer in both tables, the two lists have to be edited together.
        /// </summary>
        private static void OpenServer() {
            // As in the other method, the field is replaced first and filled afterwards. Entries
            // left by an earlier call are gone, and holders of the old reference keep the old
            // table.
            ToolboxLoader.messageID = new System.Collections.Generic.Dictionary<string, int>();
            // Values start at 0 and rise by one per line, so each value equals the count of
            // assignments above it in this method.
            ToolboxLoader.messageID[ConditionSet.ShowStub(31891)] = 0;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31902)] = 1;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31915)] = 2;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31932)] = 3;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31953)] = 4;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31966)] = 5;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31981)] = 6;
            // ShowStub(32770) gets 7 here, matching its value in dataCollection, because it is the
            // eighth line in both lists.
            ToolboxLoader.messageID[ConditionSet.ShowStub(32770)] = 7;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32021)] = 8;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32040)] = 9;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32061)] = 10;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32078)] = 11;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32087)] = 12;
            // First write of the ShowStub(32098) key. It is replaced by 140 further down, just as
            // in dataCollection.
            ToolboxLoader.messageID[ConditionSet.ShowStub(32098)] = 13;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32111)] = 14;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32124)] = 15;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32135)] = 16;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32144)] = 17;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32151)] = 18;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32158)] = 19;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32169)] = 20;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32178)] = 21;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32187)] = 22;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32194)] = 23;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32205)] = 24;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32216)] = 25;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32225)] = 26;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32236)] = 27;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32255)] = 28;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32264)] = 29;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32275)] = 30;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32290)] = 31;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32307)] = 32;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32312)] = 33;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32315)] = 34;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32318)] = 35;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32321)] = 36;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32324)] = 37;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32327)] = 38;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32330)] = 39;
            // Entry 40, placed exactly where it sits in the other table. Keeping the positions
            // aligned is what keeps the two tables' values equal.
            ToolboxLoader.messageID[ConditionSet.ShowStub(166)] = 40;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32333)] = 41;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32336)] = 42;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32339)] = 43;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32342)] = 44;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32345)] = 45;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32348)] = 46;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32351)] = 47;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32354)] = 48;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32357)] = 49;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32360)] = 50;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32363)] = 51;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32366)] = 52;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32369)] = 53;
            ToolboxLoader.messageID[ConditionSet.ShowStub(163)] = 54;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32372)] = 55;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32375)] = 56;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32378)] = 57;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32381)] = 58;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32384)] = 59;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32407)] = 60;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32426)] = 61;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32451)] = 62;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32474)] = 63;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33192)] = 64;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32514)] = 65;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32517)] = 66;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32520)] = 67;
            ToolboxLoader.messageID[ConditionSet.ShowStub(30634)] = 68;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32523)] = 69;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32526)] = 70;
            ToolboxLoader.messageID[ConditionSet.ShowStub(31032)] = 71;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32529)] = 72;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32532)] = 73;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32535)] = 74;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32538)] = 75;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32541)] = 76;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32544)] = 77;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32547)] = 78;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32550)] = 79;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32553)] = 80;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32556)] = 81;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32559)] = 82;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32562)] = 83;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32565)] = 84;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32568)] = 85;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32571)] = 86;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32574)] = 87;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32577)] = 88;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32580)] = 89;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32583)] = 90;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32586)] = 91;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32605)] = 92;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32612)] = 93;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32633)] = 94;
            // First of the seven ShowStub(33004) writes in this method, at the same positions as
            // in FormatDockingPane. Only the last one, 125, survives for that key, given
            // consistent ShowStub results.
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 95;
            // Value 96 stands between two writes of the repeated key and is unaffected by them.
            ToolboxLoader.messageID[ConditionSet.ShowStub(38978)] = 96;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 97;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33017)] = 98;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32725)] = 99;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33046)] = 100;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33127)] = 101;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32924)] = 102;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32937)] = 103;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33214)] = 104;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33144)] = 105;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34238)] = 106;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32845)] = 107;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33446)] = 108;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 109;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34351)] = 110;
            // Two consecutive writes of the same key: 111 here is replaced by 112 on the next
            // line.
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 111;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 112;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32495)] = 113;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32000)] = 114;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32793)] = 115;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33071)] = 116;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 117;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32911)] = 118;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33379)] = 119;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33235)] = 120;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33599)] = 121;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34703)] = 122;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32872)] = 123;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33524)] = 124;
            // Last write of the ShowStub(33004) key in messageID, so that key ends at 125 here as
            // well.
            ToolboxLoader.messageID[ConditionSet.ShowStub(33004)] = 125;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34816)] = 126;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34332)] = 127;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32654)] = 128;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32675)] = 129;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32684)] = 130;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32753)] = 131;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32718)] = 132;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33704)] = 133;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32738)] = 134;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33289)] = 135;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33880)] = 136;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33397)] = 137;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32818)] = 138;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33573)] = 139;
            // Overwrites the 13 stored for this key near the top, leaving 140 as its value in
            // messageID.
            ToolboxLoader.messageID[ConditionSet.ShowStub(32098)] = 140;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33797)] = 141;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33246)] = 142;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33723)] = 143;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33640)] = 144;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33774)] = 145;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33853)] = 146;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33203)] = 147;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33594)] = 148;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32985)] = 149;
            ToolboxLoader.messageID[ConditionSet.ShowStub(32956)] = 150;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33315)] = 151;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33550)] = 152;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33451)] = 153;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33098)] = 154;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33670)] = 155;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33625)] = 156;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33747)] = 157;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33167)] = 158;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33954)] = 159;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33899)] = 160;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33912)] = 161;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33978)] = 162;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33935)] = 163;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33967)] = 164;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33392)] = 165;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33991)] = 166;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34063)] = 167;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34008)] = 168;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34021)] = 169;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34044)] = 170;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34131)] = 171;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34076)] = 172;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34089)] = 173;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34112)] = 174;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33618)] = 175;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34144)] = 176;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34212)] = 177;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34157)] = 178;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34170)] = 179;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34225)] = 180;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34193)] = 181;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33836)] = 182;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33433)] = 183;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34306)] = 184;
            // Values stay position-based to the end. Appending a new line after the last entry
            // would give it 223 without disturbing any existing number.
            ToolboxLoader.messageID[ConditionSet.ShowStub(34251)] = 185;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34264)] = 186;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34287)] = 187;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34319)] = 188;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33659)] = 189;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33529)] = 190;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34419)] = 191;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34364)] = 192;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34377)] = 193;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34443)] = 194;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34400)] = 195;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34432)] = 196;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33476)] = 197;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34456)] = 198;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34528)] = 199;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34473)] = 200;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34486)] = 201;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34509)] = 202;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34596)] = 203;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34541)] = 204;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34554)] = 205;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34577)] = 206;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33829)] = 207;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34609)] = 208;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34677)] = 209;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34622)] = 210;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34635)] = 211;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34690)] = 212;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34658)] = 213;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33691)] = 214;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33511)] = 215;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34771)] = 216;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34716)] = 217;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34729)] = 218;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34752)] = 219;
            ToolboxLoader.messageID[ConditionSet.ShowStub(34784)] = 220;
            ToolboxLoader.messageID[ConditionSet.ShowStub(33736)] = 221;
            // Final entry, 222, the largest value messageID holds. A string outside the keys
            // produced above has no entry, so lookups must handle a missing key.
            ToolboxLoader.messageID[ConditionSet.ShowStub(34797)] = 222;
        }
    }
}
