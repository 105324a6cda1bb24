/*
 * Builds two static lookup tables that map strings to consecutive integer positions, and exposes
 * an OtfEncodingRecordTable array through an overriding property. Each string comes from passing a
 * fixed integer to StubStream.ResolveQueue. SaveSolution fills containerList and BatchBuildPackage
 * fills optionsDisposed, passing the same arguments in the same order and assigning the same
 * positions, so once both have run the two fields hold equal contents in separate dictionary
 * objects. Each method stores a new dictionary before writing, so calling it again rebuilds its
 * table from scratch rather than adding to the old one. Neither method reads the other's field, so
 * they can run in either order, and the property reads only manager.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Xamarin.iOS
{
    partial class StoreTree: EditorHelper
    {
        /// <summary>
        /// Rebuilds containerList as a table from resolved string to a position from 0 through 222,
        /// written in ascending position order. Every entry is set through the indexer rather than
        /// Add, so a key that comes up again replaces its earlier value instead of throwing, and
        /// the last write of a key decides its final position. If StubStream.ResolveQueue returns
        /// null for any argument, the indexer throws ArgumentNullException partway through, and the
        /// field is left holding the partly filled table.
        /// </summary>
        static void SaveSolution()
        {
            // The new dictionary is stored in the static field before any entry goes in, so code
            // that reads containerList during the fill, or after a failed fill, sees a partial
            // table rather than the previous one. The dictionary uses the default string comparer,
            // so keys match only on exact, case-sensitive character content.
            containerList = new Dictionary<string, int>();
            // Position 0 goes to the string resolved from 30750, so a later lookup of that same
            // string yields 0 unless a later write reuses the key. Each following write adds one
            // to the position, so the value written equals the number of writes made before it in
            // this method.
            containerList[StubStream.ResolveQueue(30750)] = 0;
            containerList[StubStream.ResolveQueue(30761)] = 1;
            containerList[StubStream.ResolveQueue(30774)] = 2;
            containerList[StubStream.ResolveQueue(30791)] = 3;
            containerList[StubStream.ResolveQueue(30812)] = 4;
            containerList[StubStream.ResolveQueue(30825)] = 5;
            containerList[StubStream.ResolveQueue(30840)] = 6;
            containerList[StubStream.ResolveQueue(31614)] = 7;
            containerList[StubStream.ResolveQueue(30880)] = 8;
            containerList[StubStream.ResolveQueue(30899)] = 9;
            containerList[StubStream.ResolveQueue(30920)] = 10;
            containerList[StubStream.ResolveQueue(30937)] = 11;
            containerList[StubStream.ResolveQueue(30946)] = 12;
            // This is the first of two writes with argument 30957; the second comes at position
            // 140. If ResolveQueue returns the same string for the same argument, the value 13 set
            // here is replaced and does not survive in the finished table.
            containerList[StubStream.ResolveQueue(30957)] = 13;
            containerList[StubStream.ResolveQueue(30970)] = 14;
            containerList[StubStream.ResolveQueue(30983)] = 15;
            containerList[StubStream.ResolveQueue(30994)] = 16;
            containerList[StubStream.ResolveQueue(31003)] = 17;
            containerList[StubStream.ResolveQueue(31010)] = 18;
            containerList[StubStream.ResolveQueue(31017)] = 19;
            containerList[StubStream.ResolveQueue(31028)] = 20;
            containerList[StubStream.ResolveQueue(31037)] = 21;
            containerList[StubStream.ResolveQueue(31046)] = 22;
            containerList[StubStream.ResolveQueue(31053)] = 23;
            containerList[StubStream.ResolveQueue(31064)] = 24;
            containerList[StubStream.ResolveQueue(31075)] = 25;
            containerList[StubStream.ResolveQueue(31084)] = 26;
            containerList[StubStream.ResolveQueue(31095)] = 27;
            containerList[StubStream.ResolveQueue(31114)] = 28;
            containerList[StubStream.ResolveQueue(31123)] = 29;
            containerList[StubStream.ResolveQueue(31134)] = 30;
            containerList[StubStream.ResolveQueue(31149)] = 31;
            containerList[StubStream.ResolveQueue(31166)] = 32;
            containerList[StubStream.ResolveQueue(31171)] = 33;
            containerList[StubStream.ResolveQueue(31174)] = 34;
            containerList[StubStream.ResolveQueue(31177)] = 35;
            containerList[StubStream.ResolveQueue(31180)] = 36;
            containerList[StubStream.ResolveQueue(31183)] = 37;
            containerList[StubStream.ResolveQueue(31186)] = 38;
            containerList[StubStream.ResolveQueue(31189)] = 39;
            // The argument here is far smaller than its neighbours, but the table handles it like
            // any other. Its string keeps position 40 only if no later write produces the same
            // string.
            containerList[StubStream.ResolveQueue(166)] = 40;
            containerList[StubStream.ResolveQueue(31192)] = 41;
            containerList[StubStream.ResolveQueue(31195)] = 42;
            containerList[StubStream.ResolveQueue(31198)] = 43;
            containerList[StubStream.ResolveQueue(31201)] = 44;
            containerList[StubStream.ResolveQueue(31204)] = 45;
            containerList[StubStream.ResolveQueue(31207)] = 46;
            containerList[StubStream.ResolveQueue(31210)] = 47;
            containerList[StubStream.ResolveQueue(31213)] = 48;
            containerList[StubStream.ResolveQueue(31216)] = 49;
            containerList[StubStream.ResolveQueue(31219)] = 50;
            containerList[StubStream.ResolveQueue(31222)] = 51;
            containerList[StubStream.ResolveQueue(31225)] = 52;
            containerList[StubStream.ResolveQueue(31228)] = 53;
            // This is another small argument among larger ones. Like the write at position 40, it
            // only places a key. Its position, 54, stays in the table as long as no later write
            // produces an equal string.
            containerList[StubStream.ResolveQueue(163)] = 54;
            containerList[StubStream.ResolveQueue(31231)] = 55;
            // The arguments are not in ascending order; this one is lower than those written
            // around it. The position comes from the order of the writes, not from the size of the
            // argument, so moving this write would change the position its key receives.
            containerList[StubStream.ResolveQueue(30680)] = 56;
            containerList[StubStream.ResolveQueue(31234)] = 57;
            containerList[StubStream.ResolveQueue(31237)] = 58;
            containerList[StubStream.ResolveQueue(31240)] = 59;
            containerList[StubStream.ResolveQueue(31263)] = 60;
            containerList[StubStream.ResolveQueue(31282)] = 61;
            containerList[StubStream.ResolveQueue(31307)] = 62;
            containerList[StubStream.ResolveQueue(31330)] = 63;
            containerList[StubStream.ResolveQueue(32036)] = 64;
            containerList[StubStream.ResolveQueue(31370)] = 65;
            containerList[StubStream.ResolveQueue(31373)] = 66;
            containerList[StubStream.ResolveQueue(30689)] = 67;
            containerList[StubStream.ResolveQueue(31376)] = 68;
            containerList[StubStream.ResolveQueue(31379)] = 69;
            containerList[StubStream.ResolveQueue(31382)] = 70;
            containerList[StubStream.ResolveQueue(31385)] = 71;
            containerList[StubStream.ResolveQueue(30698)] = 72;
            containerList[StubStream.ResolveQueue(31388)] = 73;
            containerList[StubStream.ResolveQueue(31391)] = 74;
            containerList[StubStream.ResolveQueue(31394)] = 75;
            containerList[StubStream.ResolveQueue(30686)] = 76;
            containerList[StubStream.ResolveQueue(30683)] = 77;
            containerList[StubStream.ResolveQueue(31397)] = 78;
            containerList[StubStream.ResolveQueue(31400)] = 79;
            containerList[StubStream.ResolveQueue(31403)] = 80;
            containerList[StubStream.ResolveQueue(31406)] = 81;
            containerList[StubStream.ResolveQueue(31409)] = 82;
            containerList[StubStream.ResolveQueue(31412)] = 83;
            containerList[StubStream.ResolveQueue(31415)] = 84;
            containerList[StubStream.ResolveQueue(31418)] = 85;
            containerList[StubStream.ResolveQueue(30692)] = 86;
            containerList[StubStream.ResolveQueue(31421)] = 87;
            containerList[StubStream.ResolveQueue(31424)] = 88;
            containerList[StubStream.ResolveQueue(30695)] = 89;
            containerList[StubStream.ResolveQueue(31427)] = 90;
            containerList[StubStream.ResolveQueue(31430)] = 91;
            containerList[StubStream.ResolveQueue(31449)] = 92;
            containerList[StubStream.ResolveQueue(31456)] = 93;
            containerList[StubStream.ResolveQueue(31477)] = 94;
            // This is the first of seven writes with argument 31848, at positions 95, 97, 109,
            // 111, 112, 117 and 125. If ResolveQueue gives the same string each time, each later
            // write overwrites the one before. The key ends at 125, and positions 95, 97, 109,
            // 111, 112 and 117 then appear as no value in the finished table.
            containerList[StubStream.ResolveQueue(31848)] = 95;
            containerList[StubStream.ResolveQueue(37822)] = 96;
            // This is the second write with argument 31848. Traced: after the write at position 95
            // the key maps to 95, and after this write it maps to 97.
            containerList[StubStream.ResolveQueue(31848)] = 97;
            containerList[StubStream.ResolveQueue(31861)] = 98;
            containerList[StubStream.ResolveQueue(31569)] = 99;
            containerList[StubStream.ResolveQueue(31890)] = 100;
            containerList[StubStream.ResolveQueue(31971)] = 101;
            containerList[StubStream.ResolveQueue(31768)] = 102;
            containerList[StubStream.ResolveQueue(31781)] = 103;
            containerList[StubStream.ResolveQueue(32058)] = 104;
            containerList[StubStream.ResolveQueue(31988)] = 105;
            containerList[StubStream.ResolveQueue(33082)] = 106;
            containerList[StubStream.ResolveQueue(31689)] = 107;
            containerList[StubStream.ResolveQueue(32290)] = 108;
            // This is the third write with argument 31848. The key moves from 97 to 109, while the
            // writes between them add their own keys at positions 98 through 108.
            containerList[StubStream.ResolveQueue(31848)] = 109;
            containerList[StubStream.ResolveQueue(33195)] = 110;
            // This is the fourth write with argument 31848. It moves that key from 109 to 111 and
            // leaves position 110, written just before, with its own key.
            containerList[StubStream.ResolveQueue(31848)] = 111;
            // This is the fifth write with argument 31848. It moves the key from 111 to 112, so
            // position 111 ends up with no key at all.
            containerList[StubStream.ResolveQueue(31848)] = 112;
            containerList[StubStream.ResolveQueue(31351)] = 113;
            containerList[StubStream.ResolveQueue(30859)] = 114;
            containerList[StubStream.ResolveQueue(31637)] = 115;
            containerList[StubStream.ResolveQueue(31915)] = 116;
            // This is the sixth write with argument 31848. It moves the key from 112 to 117, and
            // positions 113 through 116 keep the keys written between the two writes.
            containerList[StubStream.ResolveQueue(31848)] = 117;
            containerList[StubStream.ResolveQueue(31755)] = 118;
            containerList[StubStream.ResolveQueue(32223)] = 119;
            containerList[StubStream.ResolveQueue(32079)] = 120;
            containerList[StubStream.ResolveQueue(32443)] = 121;
            containerList[StubStream.ResolveQueue(33547)] = 122;
            containerList[StubStream.ResolveQueue(31716)] = 123;
            containerList[StubStream.ResolveQueue(32368)] = 124;
            // This is the last write with argument 31848, so it sets that key's final position,
            // 125. Removing this write would leave the key at 117. Moving an earlier write of the
            // same argument below this one would leave the key at that write's position instead.
            containerList[StubStream.ResolveQueue(31848)] = 125;
            containerList[StubStream.ResolveQueue(33660)] = 126;
            containerList[StubStream.ResolveQueue(33176)] = 127;
            containerList[StubStream.ResolveQueue(31498)] = 128;
            containerList[StubStream.ResolveQueue(31519)] = 129;
            containerList[StubStream.ResolveQueue(31528)] = 130;
            containerList[StubStream.ResolveQueue(31597)] = 131;
            containerList[StubStream.ResolveQueue(31562)] = 132;
            containerList[StubStream.ResolveQueue(32548)] = 133;
            containerList[StubStream.ResolveQueue(31582)] = 134;
            containerList[StubStream.ResolveQueue(32133)] = 135;
            containerList[StubStream.ResolveQueue(32724)] = 136;
            containerList[StubStream.ResolveQueue(32241)] = 137;
            containerList[StubStream.ResolveQueue(31662)] = 138;
            containerList[StubStream.ResolveQueue(32417)] = 139;
            // This is the second write with argument 30957, so that key ends at 140 and not 13.
            // Counting the repeats of 31848 too, the 223 writes leave at most 216 keys, holding
            // every position from 0 to 222 except 13, 95, 97, 109, 111, 112 and 117.
            containerList[StubStream.ResolveQueue(30957)] = 140;
            containerList[StubStream.ResolveQueue(32641)] = 141;
            containerList[StubStream.ResolveQueue(32090)] = 142;
            containerList[StubStream.ResolveQueue(32567)] = 143;
            containerList[StubStream.ResolveQueue(32484)] = 144;
            containerList[StubStream.ResolveQueue(32618)] = 145;
            containerList[StubStream.ResolveQueue(32697)] = 146;
            containerList[StubStream.ResolveQueue(32047)] = 147;
            containerList[StubStream.ResolveQueue(32438)] = 148;
            containerList[StubStream.ResolveQueue(31829)] = 149;
            containerList[StubStream.ResolveQueue(31800)] = 150;
            containerList[StubStream.ResolveQueue(32159)] = 151;
            containerList[StubStream.ResolveQueue(32394)] = 152;
            containerList[StubStream.ResolveQueue(32295)] = 153;
            // The positions keep rising by exactly one per write through the end of the method, so
            // 154 here means 154 writes have come before it. A key's final value still depends on
            // whether a later write repeats its string.
            containerList[StubStream.ResolveQueue(31942)] = 154;
            containerList[StubStream.ResolveQueue(32514)] = 155;
            containerList[StubStream.ResolveQueue(32469)] = 156;
            containerList[StubStream.ResolveQueue(32591)] = 157;
            containerList[StubStream.ResolveQueue(32011)] = 158;
            containerList[StubStream.ResolveQueue(32798)] = 159;
            containerList[StubStream.ResolveQueue(32743)] = 160;
            containerList[StubStream.ResolveQueue(32756)] = 161;
            containerList[StubStream.ResolveQueue(32822)] = 162;
            containerList[StubStream.ResolveQueue(32779)] = 163;
            containerList[StubStream.ResolveQueue(32811)] = 164;
            containerList[StubStream.ResolveQueue(32236)] = 165;
            containerList[StubStream.ResolveQueue(32835)] = 166;
            containerList[StubStream.ResolveQueue(32907)] = 167;
            containerList[StubStream.ResolveQueue(32852)] = 168;
            containerList[StubStream.ResolveQueue(32865)] = 169;
            containerList[StubStream.ResolveQueue(32888)] = 170;
            containerList[StubStream.ResolveQueue(32975)] = 171;
            containerList[StubStream.ResolveQueue(32920)] = 172;
            containerList[StubStream.ResolveQueue(32933)] = 173;
            containerList[StubStream.ResolveQueue(32956)] = 174;
            containerList[StubStream.ResolveQueue(32462)] = 175;
            containerList[StubStream.ResolveQueue(32988)] = 176;
            containerList[StubStream.ResolveQueue(33056)] = 177;
            containerList[StubStream.ResolveQueue(33001)] = 178;
            containerList[StubStream.ResolveQueue(33014)] = 179;
            containerList[StubStream.ResolveQueue(33069)] = 180;
            containerList[StubStream.ResolveQueue(33037)] = 181;
            containerList[StubStream.ResolveQueue(32680)] = 182;
            containerList[StubStream.ResolveQueue(32277)] = 183;
            containerList[StubStream.ResolveQueue(33150)] = 184;
            containerList[StubStream.ResolveQueue(33095)] = 185;
            containerList[StubStream.ResolveQueue(33108)] = 186;
            containerList[StubStream.ResolveQueue(33131)] = 187;
            containerList[StubStream.ResolveQueue(33163)] = 188;
            containerList[StubStream.ResolveQueue(32503)] = 189;
            // A new write inserted anywhere above this point shifts the position of every write
            // below it by one. A lookup that expects the string here to map to 190 would then get
            // 191.
            containerList[StubStream.ResolveQueue(32373)] = 190;
            containerList[StubStream.ResolveQueue(33263)] = 191;
            containerList[StubStream.ResolveQueue(33208)] = 192;
            containerList[StubStream.ResolveQueue(33221)] = 193;
            containerList[StubStream.ResolveQueue(33287)] = 194;
            containerList[StubStream.ResolveQueue(33244)] = 195;
            containerList[StubStream.ResolveQueue(33276)] = 196;
            containerList[StubStream.ResolveQueue(32320)] = 197;
            containerList[StubStream.ResolveQueue(33300)] = 198;
            containerList[StubStream.ResolveQueue(33372)] = 199;
            containerList[StubStream.ResolveQueue(33317)] = 200;
            containerList[StubStream.ResolveQueue(33330)] = 201;
            containerList[StubStream.ResolveQueue(33353)] = 202;
            containerList[StubStream.ResolveQueue(33440)] = 203;
            containerList[StubStream.ResolveQueue(33385)] = 204;
            containerList[StubStream.ResolveQueue(33398)] = 205;
            containerList[StubStream.ResolveQueue(33421)] = 206;
            containerList[StubStream.ResolveQueue(32673)] = 207;
            containerList[StubStream.ResolveQueue(33453)] = 208;
            containerList[StubStream.ResolveQueue(33521)] = 209;
            containerList[StubStream.ResolveQueue(33466)] = 210;
            containerList[StubStream.ResolveQueue(33479)] = 211;
            containerList[StubStream.ResolveQueue(33534)] = 212;
            containerList[StubStream.ResolveQueue(33502)] = 213;
            containerList[StubStream.ResolveQueue(32535)] = 214;
            containerList[StubStream.ResolveQueue(32355)] = 215;
            containerList[StubStream.ResolveQueue(33615)] = 216;
            containerList[StubStream.ResolveQueue(33560)] = 217;
            containerList[StubStream.ResolveQueue(33573)] = 218;
            containerList[StubStream.ResolveQueue(33596)] = 219;
            containerList[StubStream.ResolveQueue(33628)] = 220;
            containerList[StubStream.ResolveQueue(32580)] = 221;
            // The last write sets position 222, the highest value the table can hold; no value is
            // below 0. A call that gets this far without an exception leaves containerList
            // complete.
            containerList[StubStream.ResolveQueue(33641)] = 222;
        }

        /// <summary>
        /// Rebuilds optionsDisposed with the same argument sequence and the same positions as
        /// SaveSolution. The same overwrite rule, final positions and missing values apply here.
        /// Editing the list in one method without matching it in the other leaves the two tables
        /// mapping strings to different positions.
        /// </summary>
        static void BatchBuildPackage()
        {
            // As in SaveSolution, the new dictionary replaces the field before any entry is
            // written, so a failure partway leaves optionsDisposed partly filled. The default
            // case-sensitive string comparer decides key equality.
            optionsDisposed = new Dictionary<string, int>();
            // Position 0 goes to the string resolved from 30750, the same pairing as in
            // containerList. A string looked up in both tables therefore gets the same answer from
            // each, provided ResolveQueue returns the same string for the same argument.
            optionsDisposed[StubStream.ResolveQueue(30750)] = 0;
            optionsDisposed[StubStream.ResolveQueue(30761)] = 1;
            optionsDisposed[StubStream.ResolveQueue(30774)] = 2;
            optionsDisposed[StubStream.ResolveQueue(30791)] = 3;
            optionsDisposed[StubStream.ResolveQueue(30812)] = 4;
            optionsDisposed[StubStream.ResolveQueue(30825)] = 5;
            optionsDisposed[StubStream.ResolveQueue(30840)] = 6;
            optionsDisposed[StubStream.ResolveQueue(31614)] = 7;
            optionsDisposed[StubStream.ResolveQueue(30880)] = 8;
            optionsDisposed[StubStream.ResolveQueue(30899)] = 9;
            optionsDisposed[StubStream.ResolveQueue(30920)] = 10;
            optionsDisposed[StubStream.ResolveQueue(30937)] = 11;
            optionsDisposed[StubStream.ResolveQueue(30946)] = 12;
            optionsDisposed[StubStream.ResolveQueue(30957)] = 13;
            optionsDisposed[StubStream.ResolveQueue(30970)] = 14;
            optionsDisposed[StubStream.ResolveQueue(30983)] = 15;
            optionsDisposed[StubStream.ResolveQueue(30994)] = 16;
            optionsDisposed[StubStream.ResolveQueue(31003)] = 17;
            optionsDisposed[StubStream.ResolveQueue(31010)] = 18;
            optionsDisposed[StubStream.ResolveQueue(31017)] = 19;
            optionsDisposed[StubStream.ResolveQueue(31028)] = 20;
            optionsDisposed[StubStream.ResolveQueue(31037)] = 21;
            // The position is taken from the order of the writes, not from the argument, matching
            // SaveSolution write for write. Here 22 writes precede this one.
            optionsDisposed[StubStream.ResolveQueue(31046)] = 22;
            optionsDisposed[StubStream.ResolveQueue(31053)] = 23;
            optionsDisposed[StubStream.ResolveQueue(31064)] = 24;
            optionsDisposed[StubStream.ResolveQueue(31075)] = 25;
            optionsDisposed[StubStream.ResolveQueue(31084)] = 26;
            optionsDisposed[StubStream.ResolveQueue(31095)] = 27;
            optionsDisposed[StubStream.ResolveQueue(31114)] = 28;
            optionsDisposed[StubStream.ResolveQueue(31123)] = 29;
            optionsDisposed[StubStream.ResolveQueue(31134)] = 30;
            optionsDisposed[StubStream.ResolveQueue(31149)] = 31;
            optionsDisposed[StubStream.ResolveQueue(31166)] = 32;
            optionsDisposed[StubStream.ResolveQueue(31171)] = 33;
            optionsDisposed[StubStream.ResolveQueue(31174)] = 34;
            optionsDisposed[StubStream.ResolveQueue(31177)] = 35;
            optionsDisposed[StubStream.ResolveQueue(31180)] = 36;
            optionsDisposed[StubStream.ResolveQueue(31183)] = 37;
            optionsDisposed[StubStream.ResolveQueue(31186)] = 38;
            optionsDisposed[StubStream.ResolveQueue(31189)] = 39;
            optionsDisposed[StubStream.ResolveQueue(166)] = 40;
            optionsDisposed[StubStream.ResolveQueue(31192)] = 41;
            optionsDisposed[StubStream.ResolveQueue(31195)] = 42;
            optionsDisposed[StubStream.ResolveQueue(31198)] = 43;
            optionsDisposed[StubStream.ResolveQueue(31201)] = 44;
            optionsDisposed[StubStream.ResolveQueue(31204)] = 45;
            optionsDisposed[StubStream.ResolveQueue(31207)] = 46;
            optionsDisposed[StubStream.ResolveQueue(31210)] = 47;
            optionsDisposed[StubStream.ResolveQueue(31213)] = 48;
            optionsDisposed[StubStream.ResolveQueue(31216)] = 49;
            optionsDisposed[StubStream.ResolveQueue(31219)] = 50;
            optionsDisposed[StubStream.ResolveQueue(31222)] = 51;
            optionsDisposed[StubStream.ResolveQueue(31225)] = 52;
            optionsDisposed[StubStream.ResolveQueue(31228)] = 53;
            optionsDisposed[StubStream.ResolveQueue(163)] = 54;
            optionsDisposed[StubStream.ResolveQueue(31231)] = 55;
            optionsDisposed[StubStream.ResolveQueue(30680)] = 56;
            optionsDisposed[StubStream.ResolveQueue(31234)] = 57;
            optionsDisposed[StubStream.ResolveQueue(31237)] = 58;
            optionsDisposed[StubStream.ResolveQueue(31240)] = 59;
            optionsDisposed[StubStream.ResolveQueue(31263)] = 60;
            optionsDisposed[StubStream.ResolveQueue(31282)] = 61;
            optionsDisposed[StubStream.ResolveQueue(31307)] = 62;
            optionsDisposed[StubStream.ResolveQueue(31330)] = 63;
            optionsDisposed[StubStream.ResolveQueue(32036)] = 64;
            optionsDisposed[StubStream.ResolveQueue(31370)] = 65;
            optionsDisposed[StubStream.ResolveQueue(31373)] = 66;
            optionsDisposed[StubStream.ResolveQueue(30689)] = 67;
            optionsDisposed[StubStream.ResolveQueue(31376)] = 68;
            optionsDisposed[StubStream.ResolveQueue(31379)] = 69;
            optionsDisposed[StubStream.ResolveQueue(31382)] = 70;
            optionsDisposed[StubStream.ResolveQueue(31385)] = 71;
            optionsDisposed[StubStream.ResolveQueue(30698)] = 72;
            optionsDisposed[StubStream.ResolveQueue(31388)] = 73;
            optionsDisposed[StubStream.ResolveQueue(31391)] = 74;
            optionsDisposed[StubStream.ResolveQueue(31394)] = 75;
            optionsDisposed[StubStream.ResolveQueue(30686)] = 76;
            optionsDisposed[StubStream.ResolveQueue(30683)] = 77;
            optionsDisposed[StubStream.ResolveQueue(31397)] = 78;
            optionsDisposed[StubStream.ResolveQueue(31400)] = 79;
            optionsDisposed[StubStream.ResolveQueue(31403)] = 80;
            optionsDisposed[StubStream.ResolveQueue(31406)] = 81;
            optionsDisposed[StubStream.ResolveQueue(31409)] = 82;
            optionsDisposed[StubStream.ResolveQueue(31412)] = 83;
            optionsDisposed[StubStream.ResolveQueue(31415)] = 84;
            optionsDisposed[StubStream.ResolveQueue(31418)] = 85;
            optionsDisposed[StubStream.ResolveQueue(30692)] = 86;
            optionsDisposed[StubStream.ResolveQueue(31421)] = 87;
            optionsDisposed[StubStream.ResolveQueue(31424)] = 88;
            optionsDisposed[StubStream.ResolveQueue(30695)] = 89;
            optionsDisposed[StubStream.ResolveQueue(31427)] = 90;
            optionsDisposed[StubStream.ResolveQueue(31430)] = 91;
            optionsDisposed[StubStream.ResolveQueue(31449)] = 92;
            optionsDisposed[StubStream.ResolveQueue(31456)] = 93;
            optionsDisposed[StubStream.ResolveQueue(31477)] = 94;
            // This is the first of the seven writes with argument 31848. As in containerList, the
            // later ones replace it, and the key ends at 125.
            optionsDisposed[StubStream.ResolveQueue(31848)] = 95;
            optionsDisposed[StubStream.ResolveQueue(37822)] = 96;
            optionsDisposed[StubStream.ResolveQueue(31848)] = 97;
            optionsDisposed[StubStream.ResolveQueue(31861)] = 98;
            optionsDisposed[StubStream.ResolveQueue(31569)] = 99;
            optionsDisposed[StubStream.ResolveQueue(31890)] = 100;
            optionsDisposed[StubStream.ResolveQueue(31971)] = 101;
            optionsDisposed[StubStream.ResolveQueue(31768)] = 102;
            optionsDisposed[StubStream.ResolveQueue(31781)] = 103;
            optionsDisposed[StubStream.ResolveQueue(32058)] = 104;
            optionsDisposed[StubStream.ResolveQueue(31988)] = 105;
            optionsDisposed[StubStream.ResolveQueue(33082)] = 106;
            optionsDisposed[StubStream.ResolveQueue(31689)] = 107;
            optionsDisposed[StubStream.ResolveQueue(32290)] = 108;
            optionsDisposed[StubStream.ResolveQueue(31848)] = 109;
            optionsDisposed[StubStream.ResolveQueue(33195)] = 110;
            optionsDisposed[StubStream.ResolveQueue(31848)] = 111;
            // This is the fifth write with argument 31848. It is overwritten by the writes at
            // positions 117 and 125, so 112 does not survive.
            optionsDisposed[StubStream.ResolveQueue(31848)] = 112;
            optionsDisposed[StubStream.ResolveQueue(31351)] = 113;
            optionsDisposed[StubStream.ResolveQueue(30859)] = 114;
            optionsDisposed[StubStream.ResolveQueue(31637)] = 115;
            optionsDisposed[StubStream.ResolveQueue(31915)] = 116;
            optionsDisposed[StubStream.ResolveQueue(31848)] = 117;
            optionsDisposed[StubStream.ResolveQueue(31755)] = 118;
            optionsDisposed[StubStream.ResolveQueue(32223)] = 119;
            optionsDisposed[StubStream.ResolveQueue(32079)] = 120;
            optionsDisposed[StubStream.ResolveQueue(32443)] = 121;
            optionsDisposed[StubStream.ResolveQueue(33547)] = 122;
            optionsDisposed[StubStream.ResolveQueue(31716)] = 123;
            optionsDisposed[StubStream.ResolveQueue(32368)] = 124;
            // This is the final write with argument 31848, so optionsDisposed maps that key to
            // 125, the same as containerList.
            optionsDisposed[StubStream.ResolveQueue(31848)] = 125;
            optionsDisposed[StubStream.ResolveQueue(33660)] = 126;
            optionsDisposed[StubStream.ResolveQueue(33176)] = 127;
            optionsDisposed[StubStream.ResolveQueue(31498)] = 128;
            optionsDisposed[StubStream.ResolveQueue(31519)] = 129;
            optionsDisposed[StubStream.ResolveQueue(31528)] = 130;
            optionsDisposed[StubStream.ResolveQueue(31597)] = 131;
            optionsDisposed[StubStream.ResolveQueue(31562)] = 132;
            optionsDisposed[StubStream.ResolveQueue(32548)] = 133;
            optionsDisposed[StubStream.ResolveQueue(31582)] = 134;
            optionsDisposed[StubStream.ResolveQueue(32133)] = 135;
            optionsDisposed[StubStream.ResolveQueue(32724)] = 136;
            optionsDisposed[StubStream.ResolveQueue(32241)] = 137;
            optionsDisposed[StubStream.ResolveQueue(31662)] = 138;
            optionsDisposed[StubStream.ResolveQueue(32417)] = 139;
            // This is the second write with argument 30957. It replaces the value 13 set earlier,
            // so the key ends at 140, as in containerList.
            optionsDisposed[StubStream.ResolveQueue(30957)] = 140;
            optionsDisposed[StubStream.ResolveQueue(32641)] = 141;
            optionsDisposed[StubStream.ResolveQueue(32090)] = 142;
            optionsDisposed[StubStream.ResolveQueue(32567)] = 143;
            optionsDisposed[StubStream.ResolveQueue(32484)] = 144;
            optionsDisposed[StubStream.ResolveQueue(32618)] = 145;
            optionsDisposed[StubStream.ResolveQueue(32697)] = 146;
            optionsDisposed[StubStream.ResolveQueue(32047)] = 147;
            optionsDisposed[StubStream.ResolveQueue(32438)] = 148;
            optionsDisposed[StubStream.ResolveQueue(31829)] = 149;
            optionsDisposed[StubStream.ResolveQueue(31800)] = 150;
            optionsDisposed[StubStream.ResolveQueue(32159)] = 151;
            optionsDisposed[StubStream.ResolveQueue(32394)] = 152;
            optionsDisposed[StubStream.ResolveQueue(32295)] = 153;
            optionsDisposed[StubStream.ResolveQueue(31942)] = 154;
            optionsDisposed[StubStream.ResolveQueue(32514)] = 155;
            optionsDisposed[StubStream.ResolveQueue(32469)] = 156;
            optionsDisposed[StubStream.ResolveQueue(32591)] = 157;
            optionsDisposed[StubStream.ResolveQueue(32011)] = 158;
            optionsDisposed[StubStream.ResolveQueue(32798)] = 159;
            optionsDisposed[StubStream.ResolveQueue(32743)] = 160;
            optionsDisposed[StubStream.ResolveQueue(32756)] = 161;
            optionsDisposed[StubStream.ResolveQueue(32822)] = 162;
            optionsDisposed[StubStream.ResolveQueue(32779)] = 163;
            optionsDisposed[StubStream.ResolveQueue(32811)] = 164;
            optionsDisposed[StubStream.ResolveQueue(32236)] = 165;
            optionsDisposed[StubStream.ResolveQueue(32835)] = 166;
            optionsDisposed[StubStream.ResolveQueue(32907)] = 167;
            optionsDisposed[StubStream.ResolveQueue(32852)] = 168;
            optionsDisposed[StubStream.ResolveQueue(32865)] = 169;
            optionsDisposed[StubStream.ResolveQueue(32888)] = 170;
            optionsDisposed[StubStream.ResolveQueue(32975)] = 171;
            optionsDisposed[StubStream.ResolveQueue(32920)] = 172;
            optionsDisposed[StubStream.ResolveQueue(32933)] = 173;
            optionsDisposed[StubStream.ResolveQueue(32956)] = 174;
            optionsDisposed[StubStream.ResolveQueue(32462)] = 175;
            optionsDisposed[StubStream.ResolveQueue(32988)] = 176;
            optionsDisposed[StubStream.ResolveQueue(33056)] = 177;
            optionsDisposed[StubStream.ResolveQueue(33001)] = 178;
            optionsDisposed[StubStream.ResolveQueue(33014)] = 179;
            optionsDisposed[StubStream.ResolveQueue(33069)] = 180;
            optionsDisposed[StubStream.ResolveQueue(33037)] = 181;
            // The arguments jump back and forth in size here, as they do in SaveSolution. Only the
            // order of the writes matters for the positions, so the two methods agree only while
            // both lists stay in the same order.
            optionsDisposed[StubStream.ResolveQueue(32680)] = 182;
            optionsDisposed[StubStream.ResolveQueue(32277)] = 183;
            optionsDisposed[StubStream.ResolveQueue(33150)] = 184;
            optionsDisposed[StubStream.ResolveQueue(33095)] = 185;
            optionsDisposed[StubStream.ResolveQueue(33108)] = 186;
            optionsDisposed[StubStream.ResolveQueue(33131)] = 187;
            optionsDisposed[StubStream.ResolveQueue(33163)] = 188;
            optionsDisposed[StubStream.ResolveQueue(32503)] = 189;
            optionsDisposed[StubStream.ResolveQueue(32373)] = 190;
            optionsDisposed[StubStream.ResolveQueue(33263)] = 191;
            optionsDisposed[StubStream.ResolveQueue(33208)] = 192;
            optionsDisposed[StubStream.ResolveQueue(33221)] = 193;
            optionsDisposed[StubStream.ResolveQueue(33287)] = 194;
            optionsDisposed[StubStream.ResolveQueue(33244)] = 195;
            optionsDisposed[StubStream.ResolveQueue(33276)] = 196;
            optionsDisposed[StubStream.ResolveQueue(32320)] = 197;
            optionsDisposed[StubStream.ResolveQueue(33300)] = 198;
            optionsDisposed[StubStream.ResolveQueue(33372)] = 199;
            optionsDisposed[StubStream.ResolveQueue(33317)] = 200;
            optionsDisposed[StubStream.ResolveQueue(33330)] = 201;
            optionsDisposed[StubStream.ResolveQueue(33353)] = 202;
            optionsDisposed[StubStream.ResolveQueue(33440)] = 203;
            optionsDisposed[StubStream.ResolveQueue(33385)] = 204;
            optionsDisposed[StubStream.ResolveQueue(33398)] = 205;
            optionsDisposed[StubStream.ResolveQueue(33421)] = 206;
            optionsDisposed[StubStream.ResolveQueue(32673)] = 207;
            optionsDisposed[StubStream.ResolveQueue(33453)] = 208;
            optionsDisposed[StubStream.ResolveQueue(33521)] = 209;
            optionsDisposed[StubStream.ResolveQueue(33466)] = 210;
            optionsDisposed[StubStream.ResolveQueue(33479)] = 211;
            optionsDisposed[StubStream.ResolveQueue(33534)] = 212;
            optionsDisposed[StubStream.ResolveQueue(33502)] = 213;
            optionsDisposed[StubStream.ResolveQueue(32535)] = 214;
            optionsDisposed[StubStream.ResolveQueue(32355)] = 215;
            optionsDisposed[StubStream.ResolveQueue(33615)] = 216;
            optionsDisposed[StubStream.ResolveQueue(33560)] = 217;
            optionsDisposed[StubStream.ResolveQueue(33573)] = 218;
            optionsDisposed[StubStream.ResolveQueue(33596)] = 219;
            optionsDisposed[StubStream.ResolveQueue(33628)] = 220;
            optionsDisposed[StubStream.ResolveQueue(32580)] = 221;
            // Position 222 closes the table. Like containerList, it ends with at most 216 keys,
            // and the values 13, 95, 97, 109, 111, 112 and 117 are missing.
            optionsDisposed[StubStream.ResolveQueue(33641)] = 222;
        }

        /// <summary>
        /// Overrides the base EditorHelper member by handing back the manager field. It builds,
        /// checks or caches nothing, and has no link to the two tables above.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateEmulator
        {
            get
            {
                // Returns the array reference held in manager, so every caller shares one array,
                // and changing an element through one result is seen through the others. If
                // manager is null, the property returns null.
                return manager;
            }
        }
    }
}
