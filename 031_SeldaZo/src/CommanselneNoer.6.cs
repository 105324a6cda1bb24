/*
 * Builds a static lookup that turns strings produced by EditorTable.CloneMenu into small integer
 * indices, filling the shared syncObjectDisposed field. Each call passes an integer argument to
 * CloneMenu, uses the returned string as the key, and assigns the next index in sequence, from 0
 * up to 222, so 223 assignments run in all. Because the Dictionary indexer replaces an existing
 * entry instead of throwing, a string that comes back more than once keeps only the index from its
 * last assignment. CheckIcon has to run before any code reads syncObjectDisposed, since the field
 * is only created here.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {
        /// <summary>
        /// Takes no input and returns nothing, working only through the static field, so every
        /// caller shares the same table. Calling it a second time builds a new table and points the
        /// field at it. Code that kept the old reference keeps the old table, while code that reads
        /// the field afterwards sees the new one. The order of the statements matters: where two
        /// statements produce the same key, the later one wins.
        /// </summary>
        static void CheckIcon() {
            // A fresh dictionary with the default string comparer, which compares keys
            // case-sensitively and ordinally. Assigning it first means nothing from an earlier
            // call carries over. If CloneMenu ever returned null, the indexer below would throw
            // ArgumentNullException and leave the table only partly filled.
            syncObjectDisposed = new Dictionary<string, int>();
            // The value on the right is the entry's index, and it grows by exactly one per
            // statement in source order, no matter what argument is passed to CloneMenu. To insert
            // an entry in the middle, every later index would have to be renumbered, and any code
            // that depends on those numbers would have to change with it.
            syncObjectDisposed[EditorTable.CloneMenu(31891)] = 0;
            syncObjectDisposed[EditorTable.CloneMenu(31902)] = 1;
            syncObjectDisposed[EditorTable.CloneMenu(31915)] = 2;
            syncObjectDisposed[EditorTable.CloneMenu(31932)] = 3;
            syncObjectDisposed[EditorTable.CloneMenu(31953)] = 4;
            syncObjectDisposed[EditorTable.CloneMenu(31966)] = 5;
            syncObjectDisposed[EditorTable.CloneMenu(31981)] = 6;
            syncObjectDisposed[EditorTable.CloneMenu(32770)] = 7;
            syncObjectDisposed[EditorTable.CloneMenu(32021)] = 8;
            syncObjectDisposed[EditorTable.CloneMenu(32040)] = 9;
            syncObjectDisposed[EditorTable.CloneMenu(32061)] = 10;
            syncObjectDisposed[EditorTable.CloneMenu(32078)] = 11;
            syncObjectDisposed[EditorTable.CloneMenu(32087)] = 12;
            // The argument 32098 appears here with index 13 and again further down with index 140.
            // If CloneMenu returns the same string for the same argument, the later statement
            // replaces this entry, and the key ends up mapped to 140, not 13.
            syncObjectDisposed[EditorTable.CloneMenu(32098)] = 13;
            syncObjectDisposed[EditorTable.CloneMenu(32111)] = 14;
            syncObjectDisposed[EditorTable.CloneMenu(32124)] = 15;
            syncObjectDisposed[EditorTable.CloneMenu(32135)] = 16;
            syncObjectDisposed[EditorTable.CloneMenu(32144)] = 17;
            syncObjectDisposed[EditorTable.CloneMenu(32151)] = 18;
            syncObjectDisposed[EditorTable.CloneMenu(32158)] = 19;
            syncObjectDisposed[EditorTable.CloneMenu(32169)] = 20;
            syncObjectDisposed[EditorTable.CloneMenu(32178)] = 21;
            syncObjectDisposed[EditorTable.CloneMenu(32187)] = 22;
            syncObjectDisposed[EditorTable.CloneMenu(32194)] = 23;
            syncObjectDisposed[EditorTable.CloneMenu(32205)] = 24;
            syncObjectDisposed[EditorTable.CloneMenu(32216)] = 25;
            syncObjectDisposed[EditorTable.CloneMenu(32225)] = 26;
            syncObjectDisposed[EditorTable.CloneMenu(32236)] = 27;
            syncObjectDisposed[EditorTable.CloneMenu(32255)] = 28;
            syncObjectDisposed[EditorTable.CloneMenu(32264)] = 29;
            syncObjectDisposed[EditorTable.CloneMenu(32275)] = 30;
            syncObjectDisposed[EditorTable.CloneMenu(32290)] = 31;
            syncObjectDisposed[EditorTable.CloneMenu(32307)] = 32;
            syncObjectDisposed[EditorTable.CloneMenu(32312)] = 33;
            syncObjectDisposed[EditorTable.CloneMenu(32315)] = 34;
            syncObjectDisposed[EditorTable.CloneMenu(32318)] = 35;
            syncObjectDisposed[EditorTable.CloneMenu(32321)] = 36;
            syncObjectDisposed[EditorTable.CloneMenu(32324)] = 37;
            syncObjectDisposed[EditorTable.CloneMenu(32327)] = 38;
            syncObjectDisposed[EditorTable.CloneMenu(32330)] = 39;
            // The arguments do not follow one ascending run. Here 166 sits between values above
            // 32000, and 163 comes a little later. The index still follows statement order, so
            // this key gets 40 whatever the argument's size.
            syncObjectDisposed[EditorTable.CloneMenu(166)] = 40;
            syncObjectDisposed[EditorTable.CloneMenu(32333)] = 41;
            syncObjectDisposed[EditorTable.CloneMenu(32336)] = 42;
            syncObjectDisposed[EditorTable.CloneMenu(32339)] = 43;
            syncObjectDisposed[EditorTable.CloneMenu(32342)] = 44;
            syncObjectDisposed[EditorTable.CloneMenu(32345)] = 45;
            syncObjectDisposed[EditorTable.CloneMenu(32348)] = 46;
            syncObjectDisposed[EditorTable.CloneMenu(32351)] = 47;
            syncObjectDisposed[EditorTable.CloneMenu(32354)] = 48;
            syncObjectDisposed[EditorTable.CloneMenu(32357)] = 49;
            syncObjectDisposed[EditorTable.CloneMenu(32360)] = 50;
            syncObjectDisposed[EditorTable.CloneMenu(32363)] = 51;
            syncObjectDisposed[EditorTable.CloneMenu(32366)] = 52;
            syncObjectDisposed[EditorTable.CloneMenu(32369)] = 53;
            syncObjectDisposed[EditorTable.CloneMenu(163)] = 54;
            syncObjectDisposed[EditorTable.CloneMenu(32372)] = 55;
            syncObjectDisposed[EditorTable.CloneMenu(32375)] = 56;
            syncObjectDisposed[EditorTable.CloneMenu(32378)] = 57;
            syncObjectDisposed[EditorTable.CloneMenu(32381)] = 58;
            syncObjectDisposed[EditorTable.CloneMenu(32384)] = 59;
            syncObjectDisposed[EditorTable.CloneMenu(32407)] = 60;
            syncObjectDisposed[EditorTable.CloneMenu(32426)] = 61;
            syncObjectDisposed[EditorTable.CloneMenu(32451)] = 62;
            syncObjectDisposed[EditorTable.CloneMenu(32474)] = 63;
            // The argument 33192 breaks the local ascending pattern, but the index is still one
            // more than the line before, 64 after 63. Sorting these statements by argument would
            // change which index each key receives.
            syncObjectDisposed[EditorTable.CloneMenu(33192)] = 64;
            syncObjectDisposed[EditorTable.CloneMenu(32514)] = 65;
            syncObjectDisposed[EditorTable.CloneMenu(32517)] = 66;
            syncObjectDisposed[EditorTable.CloneMenu(32520)] = 67;
            // As on the other out-of-pattern lines, 30634 and, a few lines on, 31032 receive the
            // next indices in order (68 and 71). Only source order decides the number.
            syncObjectDisposed[EditorTable.CloneMenu(30634)] = 68;
            syncObjectDisposed[EditorTable.CloneMenu(32523)] = 69;
            syncObjectDisposed[EditorTable.CloneMenu(32526)] = 70;
            syncObjectDisposed[EditorTable.CloneMenu(31032)] = 71;
            syncObjectDisposed[EditorTable.CloneMenu(32529)] = 72;
            syncObjectDisposed[EditorTable.CloneMenu(32532)] = 73;
            syncObjectDisposed[EditorTable.CloneMenu(32535)] = 74;
            syncObjectDisposed[EditorTable.CloneMenu(32538)] = 75;
            syncObjectDisposed[EditorTable.CloneMenu(32541)] = 76;
            syncObjectDisposed[EditorTable.CloneMenu(32544)] = 77;
            syncObjectDisposed[EditorTable.CloneMenu(32547)] = 78;
            syncObjectDisposed[EditorTable.CloneMenu(32550)] = 79;
            syncObjectDisposed[EditorTable.CloneMenu(32553)] = 80;
            syncObjectDisposed[EditorTable.CloneMenu(32556)] = 81;
            syncObjectDisposed[EditorTable.CloneMenu(32559)] = 82;
            syncObjectDisposed[EditorTable.CloneMenu(32562)] = 83;
            syncObjectDisposed[EditorTable.CloneMenu(32565)] = 84;
            syncObjectDisposed[EditorTable.CloneMenu(32568)] = 85;
            syncObjectDisposed[EditorTable.CloneMenu(32571)] = 86;
            syncObjectDisposed[EditorTable.CloneMenu(32574)] = 87;
            syncObjectDisposed[EditorTable.CloneMenu(32577)] = 88;
            syncObjectDisposed[EditorTable.CloneMenu(32580)] = 89;
            syncObjectDisposed[EditorTable.CloneMenu(32583)] = 90;
            syncObjectDisposed[EditorTable.CloneMenu(32586)] = 91;
            syncObjectDisposed[EditorTable.CloneMenu(32605)] = 92;
            syncObjectDisposed[EditorTable.CloneMenu(32612)] = 93;
            syncObjectDisposed[EditorTable.CloneMenu(32633)] = 94;
            // First of seven statements that pass 33004. If that argument always yields the same
            // string, the key takes 95 here and is then replaced in turn by 97, 109, 111, 112, 117
            // and finally 125.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 95;
            // Index 96 goes to the key from 38978. Unless a later statement produces the same
            // string, it stays.
            syncObjectDisposed[EditorTable.CloneMenu(38978)] = 96;
            // Second use of 33004. With a repeatable CloneMenu result this simply replaces the 95
            // set two statements earlier with 97, and the count of entries does not grow.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 97;
            syncObjectDisposed[EditorTable.CloneMenu(33017)] = 98;
            syncObjectDisposed[EditorTable.CloneMenu(32725)] = 99;
            syncObjectDisposed[EditorTable.CloneMenu(33046)] = 100;
            syncObjectDisposed[EditorTable.CloneMenu(33127)] = 101;
            syncObjectDisposed[EditorTable.CloneMenu(32924)] = 102;
            syncObjectDisposed[EditorTable.CloneMenu(32937)] = 103;
            syncObjectDisposed[EditorTable.CloneMenu(33214)] = 104;
            syncObjectDisposed[EditorTable.CloneMenu(33144)] = 105;
            syncObjectDisposed[EditorTable.CloneMenu(34238)] = 106;
            syncObjectDisposed[EditorTable.CloneMenu(32845)] = 107;
            syncObjectDisposed[EditorTable.CloneMenu(33446)] = 108;
            // Third use of 33004. Index 109 replaces 97 on the same key.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 109;
            syncObjectDisposed[EditorTable.CloneMenu(34351)] = 110;
            // Fourth use of 33004, now 111. The next statement replaces it again at once with 112.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 111;
            // Two statements in a row with the same argument. Only the second value, 112, survives
            // this pair.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 112;
            syncObjectDisposed[EditorTable.CloneMenu(32495)] = 113;
            syncObjectDisposed[EditorTable.CloneMenu(32000)] = 114;
            syncObjectDisposed[EditorTable.CloneMenu(32793)] = 115;
            syncObjectDisposed[EditorTable.CloneMenu(33071)] = 116;
            // Sixth use of 33004. It sets 117, which is still not the final value.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 117;
            syncObjectDisposed[EditorTable.CloneMenu(32911)] = 118;
            syncObjectDisposed[EditorTable.CloneMenu(33379)] = 119;
            syncObjectDisposed[EditorTable.CloneMenu(33235)] = 120;
            syncObjectDisposed[EditorTable.CloneMenu(33599)] = 121;
            syncObjectDisposed[EditorTable.CloneMenu(34703)] = 122;
            syncObjectDisposed[EditorTable.CloneMenu(32872)] = 123;
            syncObjectDisposed[EditorTable.CloneMenu(33524)] = 124;
            // Last use of 33004. Tracing 95, 97, 109, 111, 112, 117 and then 125 shows this key
            // finally maps to 125. No other shown statement assigns 95, 97, 109, 111, 112 or 117,
            // so unless CloneMenu returns distinct strings for equal arguments, those indices
            // belong to no key in the finished table.
            syncObjectDisposed[EditorTable.CloneMenu(33004)] = 125;
            syncObjectDisposed[EditorTable.CloneMenu(34816)] = 126;
            syncObjectDisposed[EditorTable.CloneMenu(34332)] = 127;
            syncObjectDisposed[EditorTable.CloneMenu(32654)] = 128;
            syncObjectDisposed[EditorTable.CloneMenu(32675)] = 129;
            syncObjectDisposed[EditorTable.CloneMenu(32684)] = 130;
            syncObjectDisposed[EditorTable.CloneMenu(32753)] = 131;
            syncObjectDisposed[EditorTable.CloneMenu(32718)] = 132;
            syncObjectDisposed[EditorTable.CloneMenu(33704)] = 133;
            syncObjectDisposed[EditorTable.CloneMenu(32738)] = 134;
            syncObjectDisposed[EditorTable.CloneMenu(33289)] = 135;
            syncObjectDisposed[EditorTable.CloneMenu(33880)] = 136;
            syncObjectDisposed[EditorTable.CloneMenu(33397)] = 137;
            syncObjectDisposed[EditorTable.CloneMenu(32818)] = 138;
            syncObjectDisposed[EditorTable.CloneMenu(33573)] = 139;
            // Second use of 32098, first seen with index 13. The value 140 replaces 13, and no
            // other shown statement assigns 13, so that index is left unused once the method
            // returns. Together with the 33004 repeats, this means the table holds at most 216
            // entries, not 223, when CloneMenu is repeatable for the same argument.
            syncObjectDisposed[EditorTable.CloneMenu(32098)] = 140;
            syncObjectDisposed[EditorTable.CloneMenu(33797)] = 141;
            syncObjectDisposed[EditorTable.CloneMenu(33246)] = 142;
            syncObjectDisposed[EditorTable.CloneMenu(33723)] = 143;
            syncObjectDisposed[EditorTable.CloneMenu(33640)] = 144;
            syncObjectDisposed[EditorTable.CloneMenu(33774)] = 145;
            syncObjectDisposed[EditorTable.CloneMenu(33853)] = 146;
            syncObjectDisposed[EditorTable.CloneMenu(33203)] = 147;
            syncObjectDisposed[EditorTable.CloneMenu(33594)] = 148;
            syncObjectDisposed[EditorTable.CloneMenu(32985)] = 149;
            syncObjectDisposed[EditorTable.CloneMenu(32956)] = 150;
            syncObjectDisposed[EditorTable.CloneMenu(33315)] = 151;
            syncObjectDisposed[EditorTable.CloneMenu(33550)] = 152;
            syncObjectDisposed[EditorTable.CloneMenu(33451)] = 153;
            syncObjectDisposed[EditorTable.CloneMenu(33098)] = 154;
            syncObjectDisposed[EditorTable.CloneMenu(33670)] = 155;
            syncObjectDisposed[EditorTable.CloneMenu(33625)] = 156;
            syncObjectDisposed[EditorTable.CloneMenu(33747)] = 157;
            syncObjectDisposed[EditorTable.CloneMenu(33167)] = 158;
            syncObjectDisposed[EditorTable.CloneMenu(33954)] = 159;
            syncObjectDisposed[EditorTable.CloneMenu(33899)] = 160;
            syncObjectDisposed[EditorTable.CloneMenu(33912)] = 161;
            syncObjectDisposed[EditorTable.CloneMenu(33978)] = 162;
            syncObjectDisposed[EditorTable.CloneMenu(33935)] = 163;
            syncObjectDisposed[EditorTable.CloneMenu(33967)] = 164;
            syncObjectDisposed[EditorTable.CloneMenu(33392)] = 165;
            syncObjectDisposed[EditorTable.CloneMenu(33991)] = 166;
            syncObjectDisposed[EditorTable.CloneMenu(34063)] = 167;
            syncObjectDisposed[EditorTable.CloneMenu(34008)] = 168;
            syncObjectDisposed[EditorTable.CloneMenu(34021)] = 169;
            syncObjectDisposed[EditorTable.CloneMenu(34044)] = 170;
            syncObjectDisposed[EditorTable.CloneMenu(34131)] = 171;
            syncObjectDisposed[EditorTable.CloneMenu(34076)] = 172;
            syncObjectDisposed[EditorTable.CloneMenu(34089)] = 173;
            syncObjectDisposed[EditorTable.CloneMenu(34112)] = 174;
            // The argument 33618 falls well below its neighbours, yet it gets index 175, straight
            // after 174. The mapping depends on order, not on how large the argument is.
            syncObjectDisposed[EditorTable.CloneMenu(33618)] = 175;
            syncObjectDisposed[EditorTable.CloneMenu(34144)] = 176;
            syncObjectDisposed[EditorTable.CloneMenu(34212)] = 177;
            syncObjectDisposed[EditorTable.CloneMenu(34157)] = 178;
            syncObjectDisposed[EditorTable.CloneMenu(34170)] = 179;
            syncObjectDisposed[EditorTable.CloneMenu(34225)] = 180;
            syncObjectDisposed[EditorTable.CloneMenu(34193)] = 181;
            syncObjectDisposed[EditorTable.CloneMenu(33836)] = 182;
            syncObjectDisposed[EditorTable.CloneMenu(33433)] = 183;
            syncObjectDisposed[EditorTable.CloneMenu(34306)] = 184;
            syncObjectDisposed[EditorTable.CloneMenu(34251)] = 185;
            syncObjectDisposed[EditorTable.CloneMenu(34264)] = 186;
            syncObjectDisposed[EditorTable.CloneMenu(34287)] = 187;
            syncObjectDisposed[EditorTable.CloneMenu(34319)] = 188;
            syncObjectDisposed[EditorTable.CloneMenu(33659)] = 189;
            syncObjectDisposed[EditorTable.CloneMenu(33529)] = 190;
            syncObjectDisposed[EditorTable.CloneMenu(34419)] = 191;
            syncObjectDisposed[EditorTable.CloneMenu(34364)] = 192;
            syncObjectDisposed[EditorTable.CloneMenu(34377)] = 193;
            syncObjectDisposed[EditorTable.CloneMenu(34443)] = 194;
            syncObjectDisposed[EditorTable.CloneMenu(34400)] = 195;
            syncObjectDisposed[EditorTable.CloneMenu(34432)] = 196;
            // The block keeps the same rhythm as the rows above. A lower argument such as 33476
            // comes before a group of higher ones, with indices still rising one at a time.
            syncObjectDisposed[EditorTable.CloneMenu(33476)] = 197;
            syncObjectDisposed[EditorTable.CloneMenu(34456)] = 198;
            syncObjectDisposed[EditorTable.CloneMenu(34528)] = 199;
            syncObjectDisposed[EditorTable.CloneMenu(34473)] = 200;
            syncObjectDisposed[EditorTable.CloneMenu(34486)] = 201;
            syncObjectDisposed[EditorTable.CloneMenu(34509)] = 202;
            syncObjectDisposed[EditorTable.CloneMenu(34596)] = 203;
            syncObjectDisposed[EditorTable.CloneMenu(34541)] = 204;
            syncObjectDisposed[EditorTable.CloneMenu(34554)] = 205;
            syncObjectDisposed[EditorTable.CloneMenu(34577)] = 206;
            syncObjectDisposed[EditorTable.CloneMenu(33829)] = 207;
            syncObjectDisposed[EditorTable.CloneMenu(34609)] = 208;
            syncObjectDisposed[EditorTable.CloneMenu(34677)] = 209;
            syncObjectDisposed[EditorTable.CloneMenu(34622)] = 210;
            syncObjectDisposed[EditorTable.CloneMenu(34635)] = 211;
            syncObjectDisposed[EditorTable.CloneMenu(34690)] = 212;
            syncObjectDisposed[EditorTable.CloneMenu(34658)] = 213;
            syncObjectDisposed[EditorTable.CloneMenu(33691)] = 214;
            syncObjectDisposed[EditorTable.CloneMenu(33511)] = 215;
            syncObjectDisposed[EditorTable.CloneMenu(34771)] = 216;
            syncObjectDisposed[EditorTable.CloneMenu(34716)] = 217;
            syncObjectDisposed[EditorTable.CloneMenu(34729)] = 218;
            syncObjectDisposed[EditorTable.CloneMenu(34752)] = 219;
            syncObjectDisposed[EditorTable.CloneMenu(34784)] = 220;
            syncObjectDisposed[EditorTable.CloneMenu(33736)] = 221;
            // Last assignment, giving index 222, the highest value the method stores. After this
            // line the table is complete. A lookup of any string that none of these calls produced
            // finds no entry.
            syncObjectDisposed[EditorTable.CloneMenu(34797)] = 222;
        }
    }
}
