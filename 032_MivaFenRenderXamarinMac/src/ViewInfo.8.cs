/*
 * Builds two lookup tables that map each string returned by ActionDictionary.FindView to a small
 * integer position. AttachEmulator fills the static field propStoreCount and DisconnectVector
 * fills the static field pathAvailable. Both methods pass the same 223 arguments to FindView in
 * the same order and assign the same values, 0 through 222, so each table gets identical keys and
 * values, provided FindView returns the same string for the same argument. The two tables stay
 * separate objects. Neither method reads the other's field, so they can run in either order, and
 * each call rebuilds its table from nothing.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ViewInfo : DeploymentCollection
    {
        /// <summary>
        /// Rebuilds propStoreCount as a table from FindView strings to positions. Each stored value
        /// is the place of its assignment in this list, counting from 0, and has nothing to do with
        /// the FindView argument. For example, 31614 gets 7 while the smaller 30880 after it gets
        /// 8. The values are literals, so adding or removing an entry in the middle means
        /// renumbering every later entry by hand to keep the run consecutive. This method and
        /// DisconnectVector must also be edited together if their tables are to stay equal.
        /// </summary>
        private static void AttachEmulator()
        {
            // A new dictionary replaces whatever propStoreCount held before. A second call
            // therefore discards the earlier contents instead of adding to them, and any reference
            // to the old table taken before the call keeps pointing at the old object. No comparer
            // is passed, so the default string equality applies. Lookups match keys by exact,
            // case-sensitive ordinal comparison, and a string that differs only in letter case is
            // a different key.
            propStoreCount = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer is used for every entry instead of Add. Add throws ArgumentException
            // when the key already exists, whereas the indexer replaces the stored value, and that
            // matters because some FindView arguments appear more than once below. If FindView
            // returns null, the indexer throws ArgumentNullException. The rest of the method is
            // then skipped, and propStoreCount keeps only the entries assigned before the failure.
            propStoreCount[ActionDictionary.FindView(30750)] = 0;
            propStoreCount[ActionDictionary.FindView(30761)] = 1;
            propStoreCount[ActionDictionary.FindView(30774)] = 2;
            propStoreCount[ActionDictionary.FindView(30791)] = 3;
            propStoreCount[ActionDictionary.FindView(30812)] = 4;
            propStoreCount[ActionDictionary.FindView(30825)] = 5;
            propStoreCount[ActionDictionary.FindView(30840)] = 6;
            propStoreCount[ActionDictionary.FindView(31614)] = 7;
            propStoreCount[ActionDictionary.FindView(30880)] = 8;
            propStoreCount[ActionDictionary.FindView(30899)] = 9;
            propStoreCount[ActionDictionary.FindView(30920)] = 10;
            propStoreCount[ActionDictionary.FindView(30937)] = 11;
            propStoreCount[ActionDictionary.FindView(30946)] = 12;
            // Argument 30957 is assigned here with value 13 and again much later with value 140.
            // If FindView gives the same string both times, the later assignment wins and the key
            // ends up mapped to 140. In that case no key in the finished table holds 13, so the
            // run of values actually stored is not gapless even though the literals are.
            propStoreCount[ActionDictionary.FindView(30957)] = 13;
            propStoreCount[ActionDictionary.FindView(30970)] = 14;
            propStoreCount[ActionDictionary.FindView(30983)] = 15;
            propStoreCount[ActionDictionary.FindView(30994)] = 16;
            propStoreCount[ActionDictionary.FindView(31003)] = 17;
            propStoreCount[ActionDictionary.FindView(31010)] = 18;
            propStoreCount[ActionDictionary.FindView(31017)] = 19;
            propStoreCount[ActionDictionary.FindView(31028)] = 20;
            propStoreCount[ActionDictionary.FindView(31037)] = 21;
            propStoreCount[ActionDictionary.FindView(31046)] = 22;
            propStoreCount[ActionDictionary.FindView(31053)] = 23;
            propStoreCount[ActionDictionary.FindView(31064)] = 24;
            propStoreCount[ActionDictionary.FindView(31075)] = 25;
            propStoreCount[ActionDictionary.FindView(31084)] = 26;
            propStoreCount[ActionDictionary.FindView(31095)] = 27;
            propStoreCount[ActionDictionary.FindView(31114)] = 28;
            propStoreCount[ActionDictionary.FindView(31123)] = 29;
            propStoreCount[ActionDictionary.FindView(31134)] = 30;
            propStoreCount[ActionDictionary.FindView(31149)] = 31;
            propStoreCount[ActionDictionary.FindView(31166)] = 32;
            propStoreCount[ActionDictionary.FindView(31171)] = 33;
            propStoreCount[ActionDictionary.FindView(31174)] = 34;
            propStoreCount[ActionDictionary.FindView(31177)] = 35;
            propStoreCount[ActionDictionary.FindView(31180)] = 36;
            propStoreCount[ActionDictionary.FindView(31183)] = 37;
            propStoreCount[ActionDictionary.FindView(31186)] = 38;
            propStoreCount[ActionDictionary.FindView(31189)] = 39;
            propStoreCount[ActionDictionary.FindView(166)] = 40;
            propStoreCount[ActionDictionary.FindView(31192)] = 41;
            propStoreCount[ActionDictionary.FindView(31195)] = 42;
            propStoreCount[ActionDictionary.FindView(31198)] = 43;
            propStoreCount[ActionDictionary.FindView(31201)] = 44;
            propStoreCount[ActionDictionary.FindView(31204)] = 45;
            propStoreCount[ActionDictionary.FindView(31207)] = 46;
            propStoreCount[ActionDictionary.FindView(31210)] = 47;
            propStoreCount[ActionDictionary.FindView(31213)] = 48;
            propStoreCount[ActionDictionary.FindView(31216)] = 49;
            propStoreCount[ActionDictionary.FindView(31219)] = 50;
            propStoreCount[ActionDictionary.FindView(31222)] = 51;
            propStoreCount[ActionDictionary.FindView(31225)] = 52;
            propStoreCount[ActionDictionary.FindView(31228)] = 53;
            propStoreCount[ActionDictionary.FindView(163)] = 54;
            propStoreCount[ActionDictionary.FindView(31231)] = 55;
            propStoreCount[ActionDictionary.FindView(30680)] = 56;
            propStoreCount[ActionDictionary.FindView(31234)] = 57;
            propStoreCount[ActionDictionary.FindView(31237)] = 58;
            propStoreCount[ActionDictionary.FindView(31240)] = 59;
            propStoreCount[ActionDictionary.FindView(31263)] = 60;
            propStoreCount[ActionDictionary.FindView(31282)] = 61;
            propStoreCount[ActionDictionary.FindView(31307)] = 62;
            propStoreCount[ActionDictionary.FindView(31330)] = 63;
            propStoreCount[ActionDictionary.FindView(32036)] = 64;
            propStoreCount[ActionDictionary.FindView(31370)] = 65;
            propStoreCount[ActionDictionary.FindView(31373)] = 66;
            propStoreCount[ActionDictionary.FindView(30689)] = 67;
            propStoreCount[ActionDictionary.FindView(31376)] = 68;
            propStoreCount[ActionDictionary.FindView(31379)] = 69;
            propStoreCount[ActionDictionary.FindView(31382)] = 70;
            propStoreCount[ActionDictionary.FindView(31385)] = 71;
            propStoreCount[ActionDictionary.FindView(30698)] = 72;
            propStoreCount[ActionDictionary.FindView(31388)] = 73;
            propStoreCount[ActionDictionary.FindView(31391)] = 74;
            propStoreCount[ActionDictionary.FindView(31394)] = 75;
            propStoreCount[ActionDictionary.FindView(30686)] = 76;
            propStoreCount[ActionDictionary.FindView(30683)] = 77;
            propStoreCount[ActionDictionary.FindView(31397)] = 78;
            propStoreCount[ActionDictionary.FindView(31400)] = 79;
            propStoreCount[ActionDictionary.FindView(31403)] = 80;
            propStoreCount[ActionDictionary.FindView(31406)] = 81;
            propStoreCount[ActionDictionary.FindView(31409)] = 82;
            propStoreCount[ActionDictionary.FindView(31412)] = 83;
            propStoreCount[ActionDictionary.FindView(31415)] = 84;
            propStoreCount[ActionDictionary.FindView(31418)] = 85;
            propStoreCount[ActionDictionary.FindView(30692)] = 86;
            propStoreCount[ActionDictionary.FindView(31421)] = 87;
            propStoreCount[ActionDictionary.FindView(31424)] = 88;
            propStoreCount[ActionDictionary.FindView(30695)] = 89;
            propStoreCount[ActionDictionary.FindView(31427)] = 90;
            propStoreCount[ActionDictionary.FindView(31430)] = 91;
            propStoreCount[ActionDictionary.FindView(31449)] = 92;
            propStoreCount[ActionDictionary.FindView(31456)] = 93;
            propStoreCount[ActionDictionary.FindView(31477)] = 94;
            // Argument 31848 is assigned seven times in this table, with the values 95, 97, 109,
            // 111, 112, 117 and 125. Each assignment in that order overwrites the one before it.
            // With a repeatable FindView result, the key finishes at 125 and none of the other six
            // values is held by any key, since every literal value in this method is used only
            // once.
            propStoreCount[ActionDictionary.FindView(31848)] = 95;
            // This entry and the others between the repeated 31848 assignments are not touched by
            // those overwrites. Only the key produced for 31848 changes, so 37822 keeps 96 unless
            // FindView happens to return the same string for both arguments.
            propStoreCount[ActionDictionary.FindView(37822)] = 96;
            // This is the second assignment for 31848. Tracing it, 95 is replaced by 97, and the
            // number of entries does not grow.
            propStoreCount[ActionDictionary.FindView(31848)] = 97;
            propStoreCount[ActionDictionary.FindView(31861)] = 98;
            propStoreCount[ActionDictionary.FindView(31569)] = 99;
            propStoreCount[ActionDictionary.FindView(31890)] = 100;
            propStoreCount[ActionDictionary.FindView(31971)] = 101;
            propStoreCount[ActionDictionary.FindView(31768)] = 102;
            propStoreCount[ActionDictionary.FindView(31781)] = 103;
            propStoreCount[ActionDictionary.FindView(32058)] = 104;
            propStoreCount[ActionDictionary.FindView(31988)] = 105;
            propStoreCount[ActionDictionary.FindView(33082)] = 106;
            propStoreCount[ActionDictionary.FindView(31689)] = 107;
            propStoreCount[ActionDictionary.FindView(32290)] = 108;
            // This is the third assignment for 31848: the key's value moves from 97 to 109.
            propStoreCount[ActionDictionary.FindView(31848)] = 109;
            propStoreCount[ActionDictionary.FindView(33195)] = 110;
            // This is the fourth assignment for 31848, which turns 109 into 111. The next entry
            // replaces it at once with 112, so 111 never survives to the end.
            propStoreCount[ActionDictionary.FindView(31848)] = 111;
            propStoreCount[ActionDictionary.FindView(31848)] = 112;
            propStoreCount[ActionDictionary.FindView(31351)] = 113;
            propStoreCount[ActionDictionary.FindView(30859)] = 114;
            propStoreCount[ActionDictionary.FindView(31637)] = 115;
            propStoreCount[ActionDictionary.FindView(31915)] = 116;
            // This is the sixth assignment for 31848, moving its value to 117. It is still not
            // final, because one more assignment follows.
            propStoreCount[ActionDictionary.FindView(31848)] = 117;
            propStoreCount[ActionDictionary.FindView(31755)] = 118;
            propStoreCount[ActionDictionary.FindView(32223)] = 119;
            propStoreCount[ActionDictionary.FindView(32079)] = 120;
            propStoreCount[ActionDictionary.FindView(32443)] = 121;
            propStoreCount[ActionDictionary.FindView(33547)] = 122;
            propStoreCount[ActionDictionary.FindView(31716)] = 123;
            propStoreCount[ActionDictionary.FindView(32368)] = 124;
            // This is the last assignment for 31848, so the finished table maps that key to 125.
            // If this entry were removed, the key would keep 117 from the previous assignment
            // rather than disappearing.
            propStoreCount[ActionDictionary.FindView(31848)] = 125;
            propStoreCount[ActionDictionary.FindView(33660)] = 126;
            propStoreCount[ActionDictionary.FindView(33176)] = 127;
            propStoreCount[ActionDictionary.FindView(31498)] = 128;
            propStoreCount[ActionDictionary.FindView(31519)] = 129;
            propStoreCount[ActionDictionary.FindView(31528)] = 130;
            propStoreCount[ActionDictionary.FindView(31597)] = 131;
            propStoreCount[ActionDictionary.FindView(31562)] = 132;
            propStoreCount[ActionDictionary.FindView(32548)] = 133;
            propStoreCount[ActionDictionary.FindView(31582)] = 134;
            propStoreCount[ActionDictionary.FindView(32133)] = 135;
            propStoreCount[ActionDictionary.FindView(32724)] = 136;
            propStoreCount[ActionDictionary.FindView(32241)] = 137;
            propStoreCount[ActionDictionary.FindView(31662)] = 138;
            propStoreCount[ActionDictionary.FindView(32417)] = 139;
            // This is the second assignment for 30957; it replaces the 13 set near the start of
            // the method with 140. Removing this entry would leave that key at 13, and 140 would
            // then not be held by any key.
            propStoreCount[ActionDictionary.FindView(30957)] = 140;
            propStoreCount[ActionDictionary.FindView(32641)] = 141;
            propStoreCount[ActionDictionary.FindView(32090)] = 142;
            propStoreCount[ActionDictionary.FindView(32567)] = 143;
            propStoreCount[ActionDictionary.FindView(32484)] = 144;
            propStoreCount[ActionDictionary.FindView(32618)] = 145;
            propStoreCount[ActionDictionary.FindView(32697)] = 146;
            propStoreCount[ActionDictionary.FindView(32047)] = 147;
            propStoreCount[ActionDictionary.FindView(32438)] = 148;
            propStoreCount[ActionDictionary.FindView(31829)] = 149;
            propStoreCount[ActionDictionary.FindView(31800)] = 150;
            propStoreCount[ActionDictionary.FindView(32159)] = 151;
            propStoreCount[ActionDictionary.FindView(32394)] = 152;
            propStoreCount[ActionDictionary.FindView(32295)] = 153;
            propStoreCount[ActionDictionary.FindView(31942)] = 154;
            propStoreCount[ActionDictionary.FindView(32514)] = 155;
            propStoreCount[ActionDictionary.FindView(32469)] = 156;
            propStoreCount[ActionDictionary.FindView(32591)] = 157;
            propStoreCount[ActionDictionary.FindView(32011)] = 158;
            propStoreCount[ActionDictionary.FindView(32798)] = 159;
            propStoreCount[ActionDictionary.FindView(32743)] = 160;
            propStoreCount[ActionDictionary.FindView(32756)] = 161;
            propStoreCount[ActionDictionary.FindView(32822)] = 162;
            propStoreCount[ActionDictionary.FindView(32779)] = 163;
            propStoreCount[ActionDictionary.FindView(32811)] = 164;
            propStoreCount[ActionDictionary.FindView(32236)] = 165;
            propStoreCount[ActionDictionary.FindView(32835)] = 166;
            propStoreCount[ActionDictionary.FindView(32907)] = 167;
            propStoreCount[ActionDictionary.FindView(32852)] = 168;
            propStoreCount[ActionDictionary.FindView(32865)] = 169;
            propStoreCount[ActionDictionary.FindView(32888)] = 170;
            propStoreCount[ActionDictionary.FindView(32975)] = 171;
            propStoreCount[ActionDictionary.FindView(32920)] = 172;
            propStoreCount[ActionDictionary.FindView(32933)] = 173;
            propStoreCount[ActionDictionary.FindView(32956)] = 174;
            propStoreCount[ActionDictionary.FindView(32462)] = 175;
            propStoreCount[ActionDictionary.FindView(32988)] = 176;
            propStoreCount[ActionDictionary.FindView(33056)] = 177;
            propStoreCount[ActionDictionary.FindView(33001)] = 178;
            propStoreCount[ActionDictionary.FindView(33014)] = 179;
            propStoreCount[ActionDictionary.FindView(33069)] = 180;
            propStoreCount[ActionDictionary.FindView(33037)] = 181;
            propStoreCount[ActionDictionary.FindView(32680)] = 182;
            propStoreCount[ActionDictionary.FindView(32277)] = 183;
            propStoreCount[ActionDictionary.FindView(33150)] = 184;
            propStoreCount[ActionDictionary.FindView(33095)] = 185;
            propStoreCount[ActionDictionary.FindView(33108)] = 186;
            propStoreCount[ActionDictionary.FindView(33131)] = 187;
            propStoreCount[ActionDictionary.FindView(33163)] = 188;
            propStoreCount[ActionDictionary.FindView(32503)] = 189;
            propStoreCount[ActionDictionary.FindView(32373)] = 190;
            propStoreCount[ActionDictionary.FindView(33263)] = 191;
            propStoreCount[ActionDictionary.FindView(33208)] = 192;
            propStoreCount[ActionDictionary.FindView(33221)] = 193;
            propStoreCount[ActionDictionary.FindView(33287)] = 194;
            propStoreCount[ActionDictionary.FindView(33244)] = 195;
            propStoreCount[ActionDictionary.FindView(33276)] = 196;
            propStoreCount[ActionDictionary.FindView(32320)] = 197;
            propStoreCount[ActionDictionary.FindView(33300)] = 198;
            propStoreCount[ActionDictionary.FindView(33372)] = 199;
            propStoreCount[ActionDictionary.FindView(33317)] = 200;
            propStoreCount[ActionDictionary.FindView(33330)] = 201;
            propStoreCount[ActionDictionary.FindView(33353)] = 202;
            propStoreCount[ActionDictionary.FindView(33440)] = 203;
            propStoreCount[ActionDictionary.FindView(33385)] = 204;
            propStoreCount[ActionDictionary.FindView(33398)] = 205;
            propStoreCount[ActionDictionary.FindView(33421)] = 206;
            propStoreCount[ActionDictionary.FindView(32673)] = 207;
            propStoreCount[ActionDictionary.FindView(33453)] = 208;
            propStoreCount[ActionDictionary.FindView(33521)] = 209;
            propStoreCount[ActionDictionary.FindView(33466)] = 210;
            propStoreCount[ActionDictionary.FindView(33479)] = 211;
            propStoreCount[ActionDictionary.FindView(33534)] = 212;
            propStoreCount[ActionDictionary.FindView(33502)] = 213;
            propStoreCount[ActionDictionary.FindView(32535)] = 214;
            propStoreCount[ActionDictionary.FindView(32355)] = 215;
            propStoreCount[ActionDictionary.FindView(33615)] = 216;
            propStoreCount[ActionDictionary.FindView(33560)] = 217;
            propStoreCount[ActionDictionary.FindView(33573)] = 218;
            propStoreCount[ActionDictionary.FindView(33596)] = 219;
            propStoreCount[ActionDictionary.FindView(33628)] = 220;
            propStoreCount[ActionDictionary.FindView(32580)] = 221;
            // This final entry sets 222, the highest value in the table. There are 223
            // assignments, but 31848 accounts for seven of them and 30957 for two. If FindView is
            // repeatable, seven of those assignments reuse an existing key, so the finished table
            // holds at most 216 entries. Code that sizes an array from the values should use 223
            // slots, not the entry count, because values run up to 222.
            propStoreCount[ActionDictionary.FindView(33641)] = 222;
        }

        /// <summary>
        /// Rebuilds pathAvailable with the same arguments, in the same order and with the same
        /// values as propStoreCount. The table gets the same duplicate overwrites and the same
        /// final values: 125 for the 31848 key and 140 for the 30957 key. The two methods share no
        /// code, so a change to one list leaves the other unchanged, and lookups through the two
        /// fields can then return different positions for the same string.
        /// </summary>
        private static void DisconnectVector()
        {
            // A fresh dictionary replaces the old pathAvailable and is filled in place. This
            // instance is distinct from the one propStoreCount holds, so mutating either table
            // later has no effect on the other. As with the other table, a reference taken before
            // this call keeps the previous object.
            pathAvailable = new System.Collections.Generic.Dictionary<string, int>();
            // Every entry is written through the indexer, so a FindView string that is already
            // present is overwritten and never raises ArgumentException. A null string throws
            // ArgumentNullException, and because the field was already replaced, pathAvailable is
            // left holding only the entries assigned before that point.
            pathAvailable[ActionDictionary.FindView(30750)] = 0;
            pathAvailable[ActionDictionary.FindView(30761)] = 1;
            pathAvailable[ActionDictionary.FindView(30774)] = 2;
            pathAvailable[ActionDictionary.FindView(30791)] = 3;
            pathAvailable[ActionDictionary.FindView(30812)] = 4;
            pathAvailable[ActionDictionary.FindView(30825)] = 5;
            pathAvailable[ActionDictionary.FindView(30840)] = 6;
            // Here 31614 takes value 7 because of its position in the list, not its size. The
            // entry before it, with the smaller argument 30840, holds 6, and the next one, 30880,
            // holds 8.
            pathAvailable[ActionDictionary.FindView(31614)] = 7;
            pathAvailable[ActionDictionary.FindView(30880)] = 8;
            pathAvailable[ActionDictionary.FindView(30899)] = 9;
            pathAvailable[ActionDictionary.FindView(30920)] = 10;
            pathAvailable[ActionDictionary.FindView(30937)] = 11;
            pathAvailable[ActionDictionary.FindView(30946)] = 12;
            // Argument 30957 gets 13 here, and a later assignment for the same argument sets 140.
            // With a repeatable FindView result, 140 is what pathAvailable finally holds for that
            // key.
            pathAvailable[ActionDictionary.FindView(30957)] = 13;
            pathAvailable[ActionDictionary.FindView(30970)] = 14;
            pathAvailable[ActionDictionary.FindView(30983)] = 15;
            pathAvailable[ActionDictionary.FindView(30994)] = 16;
            pathAvailable[ActionDictionary.FindView(31003)] = 17;
            pathAvailable[ActionDictionary.FindView(31010)] = 18;
            pathAvailable[ActionDictionary.FindView(31017)] = 19;
            pathAvailable[ActionDictionary.FindView(31028)] = 20;
            pathAvailable[ActionDictionary.FindView(31037)] = 21;
            pathAvailable[ActionDictionary.FindView(31046)] = 22;
            pathAvailable[ActionDictionary.FindView(31053)] = 23;
            pathAvailable[ActionDictionary.FindView(31064)] = 24;
            pathAvailable[ActionDictionary.FindView(31075)] = 25;
            pathAvailable[ActionDictionary.FindView(31084)] = 26;
            pathAvailable[ActionDictionary.FindView(31095)] = 27;
            pathAvailable[ActionDictionary.FindView(31114)] = 28;
            pathAvailable[ActionDictionary.FindView(31123)] = 29;
            pathAvailable[ActionDictionary.FindView(31134)] = 30;
            pathAvailable[ActionDictionary.FindView(31149)] = 31;
            pathAvailable[ActionDictionary.FindView(31166)] = 32;
            pathAvailable[ActionDictionary.FindView(31171)] = 33;
            pathAvailable[ActionDictionary.FindView(31174)] = 34;
            pathAvailable[ActionDictionary.FindView(31177)] = 35;
            pathAvailable[ActionDictionary.FindView(31180)] = 36;
            pathAvailable[ActionDictionary.FindView(31183)] = 37;
            pathAvailable[ActionDictionary.FindView(31186)] = 38;
            pathAvailable[ActionDictionary.FindView(31189)] = 39;
            pathAvailable[ActionDictionary.FindView(166)] = 40;
            pathAvailable[ActionDictionary.FindView(31192)] = 41;
            pathAvailable[ActionDictionary.FindView(31195)] = 42;
            pathAvailable[ActionDictionary.FindView(31198)] = 43;
            pathAvailable[ActionDictionary.FindView(31201)] = 44;
            pathAvailable[ActionDictionary.FindView(31204)] = 45;
            pathAvailable[ActionDictionary.FindView(31207)] = 46;
            pathAvailable[ActionDictionary.FindView(31210)] = 47;
            pathAvailable[ActionDictionary.FindView(31213)] = 48;
            pathAvailable[ActionDictionary.FindView(31216)] = 49;
            pathAvailable[ActionDictionary.FindView(31219)] = 50;
            pathAvailable[ActionDictionary.FindView(31222)] = 51;
            pathAvailable[ActionDictionary.FindView(31225)] = 52;
            pathAvailable[ActionDictionary.FindView(31228)] = 53;
            pathAvailable[ActionDictionary.FindView(163)] = 54;
            pathAvailable[ActionDictionary.FindView(31231)] = 55;
            pathAvailable[ActionDictionary.FindView(30680)] = 56;
            pathAvailable[ActionDictionary.FindView(31234)] = 57;
            pathAvailable[ActionDictionary.FindView(31237)] = 58;
            pathAvailable[ActionDictionary.FindView(31240)] = 59;
            pathAvailable[ActionDictionary.FindView(31263)] = 60;
            pathAvailable[ActionDictionary.FindView(31282)] = 61;
            pathAvailable[ActionDictionary.FindView(31307)] = 62;
            pathAvailable[ActionDictionary.FindView(31330)] = 63;
            pathAvailable[ActionDictionary.FindView(32036)] = 64;
            pathAvailable[ActionDictionary.FindView(31370)] = 65;
            pathAvailable[ActionDictionary.FindView(31373)] = 66;
            pathAvailable[ActionDictionary.FindView(30689)] = 67;
            pathAvailable[ActionDictionary.FindView(31376)] = 68;
            pathAvailable[ActionDictionary.FindView(31379)] = 69;
            pathAvailable[ActionDictionary.FindView(31382)] = 70;
            pathAvailable[ActionDictionary.FindView(31385)] = 71;
            pathAvailable[ActionDictionary.FindView(30698)] = 72;
            pathAvailable[ActionDictionary.FindView(31388)] = 73;
            pathAvailable[ActionDictionary.FindView(31391)] = 74;
            pathAvailable[ActionDictionary.FindView(31394)] = 75;
            pathAvailable[ActionDictionary.FindView(30686)] = 76;
            pathAvailable[ActionDictionary.FindView(30683)] = 77;
            pathAvailable[ActionDictionary.FindView(31397)] = 78;
            pathAvailable[ActionDictionary.FindView(31400)] = 79;
            pathAvailable[ActionDictionary.FindView(31403)] = 80;
            pathAvailable[ActionDictionary.FindView(31406)] = 81;
            pathAvailable[ActionDictionary.FindView(31409)] = 82;
            pathAvailable[ActionDictionary.FindView(31412)] = 83;
            pathAvailable[ActionDictionary.FindView(31415)] = 84;
            pathAvailable[ActionDictionary.FindView(31418)] = 85;
            pathAvailable[ActionDictionary.FindView(30692)] = 86;
            pathAvailable[ActionDictionary.FindView(31421)] = 87;
            pathAvailable[ActionDictionary.FindView(31424)] = 88;
            pathAvailable[ActionDictionary.FindView(30695)] = 89;
            pathAvailable[ActionDictionary.FindView(31427)] = 90;
            pathAvailable[ActionDictionary.FindView(31430)] = 91;
            pathAvailable[ActionDictionary.FindView(31449)] = 92;
            pathAvailable[ActionDictionary.FindView(31456)] = 93;
            pathAvailable[ActionDictionary.FindView(31477)] = 94;
            // This is the first of seven assignments for 31848 in this table. In order, the values
            // are 95, 97, 109, 111, 112, 117 and 125, and each replaces the one before it.
            pathAvailable[ActionDictionary.FindView(31848)] = 95;
            pathAvailable[ActionDictionary.FindView(37822)] = 96;
            // This is the second 31848 assignment: 95 is replaced by 97. The entry count stays the
            // same as after the first assignment.
            pathAvailable[ActionDictionary.FindView(31848)] = 97;
            pathAvailable[ActionDictionary.FindView(31861)] = 98;
            pathAvailable[ActionDictionary.FindView(31569)] = 99;
            pathAvailable[ActionDictionary.FindView(31890)] = 100;
            pathAvailable[ActionDictionary.FindView(31971)] = 101;
            pathAvailable[ActionDictionary.FindView(31768)] = 102;
            pathAvailable[ActionDictionary.FindView(31781)] = 103;
            pathAvailable[ActionDictionary.FindView(32058)] = 104;
            pathAvailable[ActionDictionary.FindView(31988)] = 105;
            pathAvailable[ActionDictionary.FindView(33082)] = 106;
            pathAvailable[ActionDictionary.FindView(31689)] = 107;
            pathAvailable[ActionDictionary.FindView(32290)] = 108;
            pathAvailable[ActionDictionary.FindView(31848)] = 109;
            pathAvailable[ActionDictionary.FindView(33195)] = 110;
            // This is the fourth and fifth 31848 assignment in a row. The value goes from 109 to
            // 111 and at once to 112, so 111 is overwritten without ever being readable between
            // the two statements.
            pathAvailable[ActionDictionary.FindView(31848)] = 111;
            pathAvailable[ActionDictionary.FindView(31848)] = 112;
            pathAvailable[ActionDictionary.FindView(31351)] = 113;
            pathAvailable[ActionDictionary.FindView(30859)] = 114;
            pathAvailable[ActionDictionary.FindView(31637)] = 115;
            pathAvailable[ActionDictionary.FindView(31915)] = 116;
            pathAvailable[ActionDictionary.FindView(31848)] = 117;
            pathAvailable[ActionDictionary.FindView(31755)] = 118;
            pathAvailable[ActionDictionary.FindView(32223)] = 119;
            pathAvailable[ActionDictionary.FindView(32079)] = 120;
            pathAvailable[ActionDictionary.FindView(32443)] = 121;
            pathAvailable[ActionDictionary.FindView(33547)] = 122;
            pathAvailable[ActionDictionary.FindView(31716)] = 123;
            pathAvailable[ActionDictionary.FindView(32368)] = 124;
            // This last 31848 assignment fixes the key's final value at 125 in pathAvailable,
            // matching the value in propStoreCount.
            pathAvailable[ActionDictionary.FindView(31848)] = 125;
            pathAvailable[ActionDictionary.FindView(33660)] = 126;
            pathAvailable[ActionDictionary.FindView(33176)] = 127;
            pathAvailable[ActionDictionary.FindView(31498)] = 128;
            pathAvailable[ActionDictionary.FindView(31519)] = 129;
            pathAvailable[ActionDictionary.FindView(31528)] = 130;
            pathAvailable[ActionDictionary.FindView(31597)] = 131;
            pathAvailable[ActionDictionary.FindView(31562)] = 132;
            pathAvailable[ActionDictionary.FindView(32548)] = 133;
            pathAvailable[ActionDictionary.FindView(31582)] = 134;
            pathAvailable[ActionDictionary.FindView(32133)] = 135;
            pathAvailable[ActionDictionary.FindView(32724)] = 136;
            pathAvailable[ActionDictionary.FindView(32241)] = 137;
            pathAvailable[ActionDictionary.FindView(31662)] = 138;
            pathAvailable[ActionDictionary.FindView(32417)] = 139;
            // This second assignment for 30957 replaces 13 with 140. If FindView is repeatable, 13
            // is then held by no key in pathAvailable, just as in propStoreCount.
            pathAvailable[ActionDictionary.FindView(30957)] = 140;
            pathAvailable[ActionDictionary.FindView(32641)] = 141;
            pathAvailable[ActionDictionary.FindView(32090)] = 142;
            pathAvailable[ActionDictionary.FindView(32567)] = 143;
            pathAvailable[ActionDictionary.FindView(32484)] = 144;
            pathAvailable[ActionDictionary.FindView(32618)] = 145;
            pathAvailable[ActionDictionary.FindView(32697)] = 146;
            pathAvailable[ActionDictionary.FindView(32047)] = 147;
            pathAvailable[ActionDictionary.FindView(32438)] = 148;
            pathAvailable[ActionDictionary.FindView(31829)] = 149;
            pathAvailable[ActionDictionary.FindView(31800)] = 150;
            pathAvailable[ActionDictionary.FindView(32159)] = 151;
            pathAvailable[ActionDictionary.FindView(32394)] = 152;
            pathAvailable[ActionDictionary.FindView(32295)] = 153;
            pathAvailable[ActionDictionary.FindView(31942)] = 154;
            pathAvailable[ActionDictionary.FindView(32514)] = 155;
            pathAvailable[ActionDictionary.FindView(32469)] = 156;
            pathAvailable[ActionDictionary.FindView(32591)] = 157;
            pathAvailable[ActionDictionary.FindView(32011)] = 158;
            pathAvailable[ActionDictionary.FindView(32798)] = 159;
            pathAvailable[ActionDictionary.FindView(32743)] = 160;
            pathAvailable[ActionDictionary.FindView(32756)] = 161;
            pathAvailable[ActionDictionary.FindView(32822)] = 162;
            pathAvailable[ActionDictionary.FindView(32779)] = 163;
            pathAvailable[ActionDictionary.FindView(32811)] = 164;
            pathAvailable[ActionDictionary.FindView(32236)] = 165;
            pathAvailable[ActionDictionary.FindView(32835)] = 166;
            pathAvailable[ActionDictionary.FindView(32907)] = 167;
            pathAvailable[ActionDictionary.FindView(32852)] = 168;
            pathAvailable[ActionDictionary.FindView(32865)] = 169;
            pathAvailable[ActionDictionary.FindView(32888)] = 170;
            pathAvailable[ActionDictionary.FindView(32975)] = 171;
            pathAvailable[ActionDictionary.FindView(32920)] = 172;
            pathAvailable[ActionDictionary.FindView(32933)] = 173;
            pathAvailable[ActionDictionary.FindView(32956)] = 174;
            pathAvailable[ActionDictionary.FindView(32462)] = 175;
            pathAvailable[ActionDictionary.FindView(32988)] = 176;
            pathAvailable[ActionDictionary.FindView(33056)] = 177;
            pathAvailable[ActionDictionary.FindView(33001)] = 178;
            pathAvailable[ActionDictionary.FindView(33014)] = 179;
            pathAvailable[ActionDictionary.FindView(33069)] = 180;
            pathAvailable[ActionDictionary.FindView(33037)] = 181;
            pathAvailable[ActionDictionary.FindView(32680)] = 182;
            pathAvailable[ActionDictionary.FindView(32277)] = 183;
            pathAvailable[ActionDictionary.FindView(33150)] = 184;
            pathAvailable[ActionDictionary.FindView(33095)] = 185;
            pathAvailable[ActionDictionary.FindView(33108)] = 186;
            pathAvailable[ActionDictionary.FindView(33131)] = 187;
            pathAvailable[ActionDictionary.FindView(33163)] = 188;
            pathAvailable[ActionDictionary.FindView(32503)] = 189;
            pathAvailable[ActionDictionary.FindView(32373)] = 190;
            pathAvailable[ActionDictionary.FindView(33263)] = 191;
            pathAvailable[ActionDictionary.FindView(33208)] = 192;
            pathAvailable[ActionDictionary.FindView(33221)] = 193;
            pathAvailable[ActionDictionary.FindView(33287)] = 194;
            pathAvailable[ActionDictionary.FindView(33244)] = 195;
            pathAvailable[ActionDictionary.FindView(33276)] = 196;
            pathAvailable[ActionDictionary.FindView(32320)] = 197;
            pathAvailable[ActionDictionary.FindView(33300)] = 198;
            pathAvailable[ActionDictionary.FindView(33372)] = 199;
            pathAvailable[ActionDictionary.FindView(33317)] = 200;
            pathAvailable[ActionDictionary.FindView(33330)] = 201;
            pathAvailable[ActionDictionary.FindView(33353)] = 202;
            pathAvailable[ActionDictionary.FindView(33440)] = 203;
            pathAvailable[ActionDictionary.FindView(33385)] = 204;
            pathAvailable[ActionDictionary.FindView(33398)] = 205;
            pathAvailable[ActionDictionary.FindView(33421)] = 206;
            pathAvailable[ActionDictionary.FindView(32673)] = 207;
            pathAvailable[ActionDictionary.FindView(33453)] = 208;
            pathAvailable[ActionDictionary.FindView(33521)] = 209;
            pathAvailable[ActionDictionary.FindView(33466)] = 210;
            pathAvailable[ActionDictionary.FindView(33479)] = 211;
            pathAvailable[ActionDictionary.FindView(33534)] = 212;
            pathAvailable[ActionDictionary.FindView(33502)] = 213;
            pathAvailable[ActionDictionary.FindView(32535)] = 214;
            pathAvailable[ActionDictionary.FindView(32355)] = 215;
            pathAvailable[ActionDictionary.FindView(33615)] = 216;
            pathAvailable[ActionDictionary.FindView(33560)] = 217;
            pathAvailable[ActionDictionary.FindView(33573)] = 218;
            pathAvailable[ActionDictionary.FindView(33596)] = 219;
            pathAvailable[ActionDictionary.FindView(33628)] = 220;
            pathAvailable[ActionDictionary.FindView(32580)] = 221;
            // This final entry sets 222 and ends the table. If FindView is repeatable,
            // pathAvailable has at most 216 keys after the nine assignments for 31848 and 30957
            // reuse two keys, while its values still reach up to 222.
            pathAvailable[ActionDictionary.FindView(33641)] = 222;
        }
    }
}
