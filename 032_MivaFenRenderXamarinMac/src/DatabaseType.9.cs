/*
 * Builds two lookup tables that map strings to small integer positions, each a Dictionary<string,
 * int> filled by a static method of this partial class. Every key comes from
 * DialogSet.HideCondition, called with a numeric argument, and every value is the zero-based
 * position of its assignment, so each method makes 223 assignments with values 0 to 222.
 * PublishBookmark fills the nameEnabled field and SelectWindow fills the idDisposed field. The two
 * methods share no state, but they pass the same arguments in the same order with the same values,
 * so the tables get the same pairs as long as HideCondition returns the same string for the same
 * argument. Each method must run before its field is read, and calling it again puts a fresh
 * dictionary in place of the old one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    partial class DatabaseType : ProjectEventArgs
    {
        #region names

        /// <summary>
        /// PublishBookmark takes no input and returns nothing; its only effect is to replace the
        /// static nameEnabled field. Because the field is static, one table serves every
        /// DatabaseType instance. After the method returns, nameEnabled[key] gives the position at
        /// which key was last assigned. A key that was never assigned is absent: an indexer read of
        /// it throws KeyNotFoundException, and TryGetValue returns false.
        /// </summary>
        static void PublishBookmark()
        {
            // A new dictionary is created on each call and stored in the field before any entry is
            // added. So a second call drops the earlier contents from the field instead of merging
            // into them, and code that reads nameEnabled while this method is still running sees a
            // partly filled table. The dictionary uses the default string comparer, so lookups
            // match only strings that are ordinally equal, case included, to those HideCondition
            // returned.
            nameEnabled = new Dictionary<string, int>();
            // Entries are written with the indexer, not Add. The indexer inserts a new key or
            // overwrites the value of an existing one, and it never throws for a repeated key, so
            // the table is still built when two arguments yield the same string. A null key, by
            // contrast, makes the indexer throw ArgumentNullException. That would stop the method
            // partway and leave nameEnabled holding only the entries written up to that point.
            nameEnabled[DialogSet.HideCondition(30788)] = 0;
            // Each value is one more than the one before, starting at 0 above. A key's value is
            // therefore the position of its line in this sequence, not anything computed from the
            // argument. Inserting or removing a line in the middle would shift every later value
            // by one and change what callers get back for those keys.
            nameEnabled[DialogSet.HideCondition(30799)] = 1;
            nameEnabled[DialogSet.HideCondition(30812)] = 2;
            nameEnabled[DialogSet.HideCondition(30829)] = 3;
            nameEnabled[DialogSet.HideCondition(30850)] = 4;
            nameEnabled[DialogSet.HideCondition(30863)] = 5;
            nameEnabled[DialogSet.HideCondition(30878)] = 6;
            nameEnabled[DialogSet.HideCondition(31673)] = 7;
            nameEnabled[DialogSet.HideCondition(30918)] = 8;
            nameEnabled[DialogSet.HideCondition(30937)] = 9;
            nameEnabled[DialogSet.HideCondition(30958)] = 10;
            nameEnabled[DialogSet.HideCondition(30975)] = 11;
            nameEnabled[DialogSet.HideCondition(30984)] = 12;
            nameEnabled[DialogSet.HideCondition(30995)] = 13;
            nameEnabled[DialogSet.HideCondition(31008)] = 14;
            nameEnabled[DialogSet.HideCondition(31021)] = 15;
            nameEnabled[DialogSet.HideCondition(31032)] = 16;
            nameEnabled[DialogSet.HideCondition(31041)] = 17;
            nameEnabled[DialogSet.HideCondition(31048)] = 18;
            nameEnabled[DialogSet.HideCondition(31055)] = 19;
            nameEnabled[DialogSet.HideCondition(31066)] = 20;
            nameEnabled[DialogSet.HideCondition(31075)] = 21;
            nameEnabled[DialogSet.HideCondition(31084)] = 22;
            nameEnabled[DialogSet.HideCondition(31091)] = 23;
            nameEnabled[DialogSet.HideCondition(31102)] = 24;
            nameEnabled[DialogSet.HideCondition(31113)] = 25;
            nameEnabled[DialogSet.HideCondition(31122)] = 26;
            nameEnabled[DialogSet.HideCondition(31133)] = 27;
            nameEnabled[DialogSet.HideCondition(31152)] = 28;
            nameEnabled[DialogSet.HideCondition(31161)] = 29;
            nameEnabled[DialogSet.HideCondition(31172)] = 30;
            nameEnabled[DialogSet.HideCondition(31187)] = 31;
            nameEnabled[DialogSet.HideCondition(31204)] = 32;
            nameEnabled[DialogSet.HideCondition(31209)] = 33;
            nameEnabled[DialogSet.HideCondition(31212)] = 34;
            nameEnabled[DialogSet.HideCondition(31215)] = 35;
            nameEnabled[DialogSet.HideCondition(31218)] = 36;
            nameEnabled[DialogSet.HideCondition(31221)] = 37;
            nameEnabled[DialogSet.HideCondition(31224)] = 38;
            nameEnabled[DialogSet.HideCondition(31227)] = 39;
            // The argument 166 is far below its neighbours, but the value still follows position
            // alone: 40 comes after 39 and before 41.
            nameEnabled[DialogSet.HideCondition(166)] = 40;
            nameEnabled[DialogSet.HideCondition(31230)] = 41;
            nameEnabled[DialogSet.HideCondition(31233)] = 42;
            nameEnabled[DialogSet.HideCondition(31236)] = 43;
            nameEnabled[DialogSet.HideCondition(31239)] = 44;
            nameEnabled[DialogSet.HideCondition(31242)] = 45;
            nameEnabled[DialogSet.HideCondition(31245)] = 46;
            nameEnabled[DialogSet.HideCondition(31248)] = 47;
            nameEnabled[DialogSet.HideCondition(31251)] = 48;
            nameEnabled[DialogSet.HideCondition(31254)] = 49;
            nameEnabled[DialogSet.HideCondition(31257)] = 50;
            nameEnabled[DialogSet.HideCondition(31260)] = 51;
            nameEnabled[DialogSet.HideCondition(31263)] = 52;
            nameEnabled[DialogSet.HideCondition(31266)] = 53;
            // 163 also sits among much larger arguments and takes position 54. If a later line
            // produced the same string, the later value would replace 54 for that key.
            nameEnabled[DialogSet.HideCondition(163)] = 54;
            nameEnabled[DialogSet.HideCondition(31269)] = 55;
            nameEnabled[DialogSet.HideCondition(31272)] = 56;
            nameEnabled[DialogSet.HideCondition(31275)] = 57;
            nameEnabled[DialogSet.HideCondition(31278)] = 58;
            nameEnabled[DialogSet.HideCondition(31281)] = 59;
            nameEnabled[DialogSet.HideCondition(31304)] = 60;
            nameEnabled[DialogSet.HideCondition(31323)] = 61;
            nameEnabled[DialogSet.HideCondition(31348)] = 62;
            nameEnabled[DialogSet.HideCondition(31371)] = 63;
            nameEnabled[DialogSet.HideCondition(32095)] = 64;
            nameEnabled[DialogSet.HideCondition(31411)] = 65;
            nameEnabled[DialogSet.HideCondition(31414)] = 66;
            nameEnabled[DialogSet.HideCondition(31417)] = 67;
            nameEnabled[DialogSet.HideCondition(31420)] = 68;
            nameEnabled[DialogSet.HideCondition(31423)] = 69;
            nameEnabled[DialogSet.HideCondition(31426)] = 70;
            nameEnabled[DialogSet.HideCondition(31429)] = 71;
            nameEnabled[DialogSet.HideCondition(31432)] = 72;
            nameEnabled[DialogSet.HideCondition(31435)] = 73;
            nameEnabled[DialogSet.HideCondition(31438)] = 74;
            nameEnabled[DialogSet.HideCondition(31441)] = 75;
            nameEnabled[DialogSet.HideCondition(31444)] = 76;
            nameEnabled[DialogSet.HideCondition(31447)] = 77;
            nameEnabled[DialogSet.HideCondition(31450)] = 78;
            nameEnabled[DialogSet.HideCondition(31453)] = 79;
            nameEnabled[DialogSet.HideCondition(31456)] = 80;
            nameEnabled[DialogSet.HideCondition(31459)] = 81;
            nameEnabled[DialogSet.HideCondition(31462)] = 82;
            nameEnabled[DialogSet.HideCondition(31465)] = 83;
            nameEnabled[DialogSet.HideCondition(31468)] = 84;
            nameEnabled[DialogSet.HideCondition(31471)] = 85;
            nameEnabled[DialogSet.HideCondition(31474)] = 86;
            nameEnabled[DialogSet.HideCondition(31477)] = 87;
            nameEnabled[DialogSet.HideCondition(31480)] = 88;
            nameEnabled[DialogSet.HideCondition(31483)] = 89;
            nameEnabled[DialogSet.HideCondition(31486)] = 90;
            nameEnabled[DialogSet.HideCondition(31489)] = 91;
            nameEnabled[DialogSet.HideCondition(31508)] = 92;
            nameEnabled[DialogSet.HideCondition(31515)] = 93;
            nameEnabled[DialogSet.HideCondition(31536)] = 94;
            // Argument 31907 is passed here for value 95, and again for 97, 109, 111, 112, 117 and
            // 125. If HideCondition returns the same string each time, the entry is set to 95 and
            // then overwritten with 97, 109, 111, 112, 117 and finally 125. A lookup of that
            // string then yields 125, no key returns 95, 97, 109, 111, 112 or 117, and the table
            // holds fewer than 223 entries.
            nameEnabled[DialogSet.HideCondition(31907)] = 95;
            nameEnabled[DialogSet.HideCondition(37881)] = 96;
            nameEnabled[DialogSet.HideCondition(31907)] = 97;
            nameEnabled[DialogSet.HideCondition(31920)] = 98;
            nameEnabled[DialogSet.HideCondition(31628)] = 99;
            nameEnabled[DialogSet.HideCondition(31949)] = 100;
            nameEnabled[DialogSet.HideCondition(32030)] = 101;
            nameEnabled[DialogSet.HideCondition(31827)] = 102;
            nameEnabled[DialogSet.HideCondition(31840)] = 103;
            nameEnabled[DialogSet.HideCondition(32117)] = 104;
            nameEnabled[DialogSet.HideCondition(32047)] = 105;
            nameEnabled[DialogSet.HideCondition(33141)] = 106;
            nameEnabled[DialogSet.HideCondition(31748)] = 107;
            nameEnabled[DialogSet.HideCondition(32349)] = 108;
            nameEnabled[DialogSet.HideCondition(31907)] = 109;
            nameEnabled[DialogSet.HideCondition(33254)] = 110;
            nameEnabled[DialogSet.HideCondition(31907)] = 111;
            nameEnabled[DialogSet.HideCondition(31907)] = 112;
            nameEnabled[DialogSet.HideCondition(31392)] = 113;
            nameEnabled[DialogSet.HideCondition(30897)] = 114;
            nameEnabled[DialogSet.HideCondition(31696)] = 115;
            nameEnabled[DialogSet.HideCondition(31974)] = 116;
            nameEnabled[DialogSet.HideCondition(31907)] = 117;
            nameEnabled[DialogSet.HideCondition(31814)] = 118;
            nameEnabled[DialogSet.HideCondition(32282)] = 119;
            nameEnabled[DialogSet.HideCondition(32138)] = 120;
            nameEnabled[DialogSet.HideCondition(32502)] = 121;
            nameEnabled[DialogSet.HideCondition(33606)] = 122;
            nameEnabled[DialogSet.HideCondition(31775)] = 123;
            nameEnabled[DialogSet.HideCondition(32427)] = 124;
            // This is the last line that passes 31907. Under the same-string assumption, 125 is
            // therefore the value that remains for that key once the method finishes.
            nameEnabled[DialogSet.HideCondition(31907)] = 125;
            nameEnabled[DialogSet.HideCondition(33719)] = 126;
            nameEnabled[DialogSet.HideCondition(33235)] = 127;
            nameEnabled[DialogSet.HideCondition(31557)] = 128;
            nameEnabled[DialogSet.HideCondition(31578)] = 129;
            nameEnabled[DialogSet.HideCondition(31587)] = 130;
            nameEnabled[DialogSet.HideCondition(31656)] = 131;
            nameEnabled[DialogSet.HideCondition(31621)] = 132;
            nameEnabled[DialogSet.HideCondition(32607)] = 133;
            nameEnabled[DialogSet.HideCondition(31641)] = 134;
            nameEnabled[DialogSet.HideCondition(32192)] = 135;
            nameEnabled[DialogSet.HideCondition(32783)] = 136;
            nameEnabled[DialogSet.HideCondition(32300)] = 137;
            nameEnabled[DialogSet.HideCondition(31721)] = 138;
            nameEnabled[DialogSet.HideCondition(32476)] = 139;
            // 30995 was already passed for value 13. If it yields the same string again, this
            // write replaces 13 with 140, so no lookup returns 13 and the entry count drops by one
            // more.
            nameEnabled[DialogSet.HideCondition(30995)] = 140;
            nameEnabled[DialogSet.HideCondition(32700)] = 141;
            nameEnabled[DialogSet.HideCondition(32149)] = 142;
            nameEnabled[DialogSet.HideCondition(32626)] = 143;
            nameEnabled[DialogSet.HideCondition(32543)] = 144;
            nameEnabled[DialogSet.HideCondition(32677)] = 145;
            nameEnabled[DialogSet.HideCondition(32756)] = 146;
            nameEnabled[DialogSet.HideCondition(32106)] = 147;
            nameEnabled[DialogSet.HideCondition(32497)] = 148;
            nameEnabled[DialogSet.HideCondition(31888)] = 149;
            nameEnabled[DialogSet.HideCondition(31859)] = 150;
            nameEnabled[DialogSet.HideCondition(32218)] = 151;
            nameEnabled[DialogSet.HideCondition(32453)] = 152;
            nameEnabled[DialogSet.HideCondition(32354)] = 153;
            nameEnabled[DialogSet.HideCondition(32001)] = 154;
            nameEnabled[DialogSet.HideCondition(32573)] = 155;
            nameEnabled[DialogSet.HideCondition(32528)] = 156;
            nameEnabled[DialogSet.HideCondition(32650)] = 157;
            nameEnabled[DialogSet.HideCondition(32070)] = 158;
            nameEnabled[DialogSet.HideCondition(32857)] = 159;
            nameEnabled[DialogSet.HideCondition(32802)] = 160;
            nameEnabled[DialogSet.HideCondition(32815)] = 161;
            nameEnabled[DialogSet.HideCondition(32881)] = 162;
            nameEnabled[DialogSet.HideCondition(32838)] = 163;
            nameEnabled[DialogSet.HideCondition(32870)] = 164;
            nameEnabled[DialogSet.HideCondition(32295)] = 165;
            nameEnabled[DialogSet.HideCondition(32894)] = 166;
            nameEnabled[DialogSet.HideCondition(32966)] = 167;
            nameEnabled[DialogSet.HideCondition(32911)] = 168;
            nameEnabled[DialogSet.HideCondition(32924)] = 169;
            nameEnabled[DialogSet.HideCondition(32947)] = 170;
            nameEnabled[DialogSet.HideCondition(33034)] = 171;
            nameEnabled[DialogSet.HideCondition(32979)] = 172;
            nameEnabled[DialogSet.HideCondition(32992)] = 173;
            nameEnabled[DialogSet.HideCondition(33015)] = 174;
            nameEnabled[DialogSet.HideCondition(32521)] = 175;
            nameEnabled[DialogSet.HideCondition(33047)] = 176;
            nameEnabled[DialogSet.HideCondition(33115)] = 177;
            nameEnabled[DialogSet.HideCondition(33060)] = 178;
            nameEnabled[DialogSet.HideCondition(33073)] = 179;
            nameEnabled[DialogSet.HideCondition(33128)] = 180;
            nameEnabled[DialogSet.HideCondition(33096)] = 181;
            nameEnabled[DialogSet.HideCondition(32739)] = 182;
            nameEnabled[DialogSet.HideCondition(32336)] = 183;
            nameEnabled[DialogSet.HideCondition(33209)] = 184;
            nameEnabled[DialogSet.HideCondition(33154)] = 185;
            nameEnabled[DialogSet.HideCondition(33167)] = 186;
            nameEnabled[DialogSet.HideCondition(33190)] = 187;
            nameEnabled[DialogSet.HideCondition(33222)] = 188;
            nameEnabled[DialogSet.HideCondition(32562)] = 189;
            nameEnabled[DialogSet.HideCondition(32432)] = 190;
            nameEnabled[DialogSet.HideCondition(33322)] = 191;
            nameEnabled[DialogSet.HideCondition(33267)] = 192;
            nameEnabled[DialogSet.HideCondition(33280)] = 193;
            nameEnabled[DialogSet.HideCondition(33346)] = 194;
            nameEnabled[DialogSet.HideCondition(33303)] = 195;
            nameEnabled[DialogSet.HideCondition(33335)] = 196;
            nameEnabled[DialogSet.HideCondition(32379)] = 197;
            nameEnabled[DialogSet.HideCondition(33359)] = 198;
            nameEnabled[DialogSet.HideCondition(33431)] = 199;
            nameEnabled[DialogSet.HideCondition(33376)] = 200;
            nameEnabled[DialogSet.HideCondition(33389)] = 201;
            nameEnabled[DialogSet.HideCondition(33412)] = 202;
            nameEnabled[DialogSet.HideCondition(33499)] = 203;
            nameEnabled[DialogSet.HideCondition(33444)] = 204;
            nameEnabled[DialogSet.HideCondition(33457)] = 205;
            nameEnabled[DialogSet.HideCondition(33480)] = 206;
            nameEnabled[DialogSet.HideCondition(32732)] = 207;
            nameEnabled[DialogSet.HideCondition(33512)] = 208;
            nameEnabled[DialogSet.HideCondition(33580)] = 209;
            nameEnabled[DialogSet.HideCondition(33525)] = 210;
            nameEnabled[DialogSet.HideCondition(33538)] = 211;
            nameEnabled[DialogSet.HideCondition(33593)] = 212;
            nameEnabled[DialogSet.HideCondition(33561)] = 213;
            nameEnabled[DialogSet.HideCondition(32594)] = 214;
            nameEnabled[DialogSet.HideCondition(32414)] = 215;
            nameEnabled[DialogSet.HideCondition(33674)] = 216;
            nameEnabled[DialogSet.HideCondition(33619)] = 217;
            nameEnabled[DialogSet.HideCondition(33632)] = 218;
            nameEnabled[DialogSet.HideCondition(33655)] = 219;
            nameEnabled[DialogSet.HideCondition(33687)] = 220;
            nameEnabled[DialogSet.HideCondition(32639)] = 221;
            // The highest value written is 222. Because a repeated string keeps only its last
            // value, each key has exactly one value. Some positions between 0 and 222 can still be
            // missing from the table, so callers should look a key up rather than assume every
            // position is present.
            nameEnabled[DialogSet.HideCondition(33700)] = 222;
        }

        #endregion

        #region ids

        /// <summary>
        /// SelectWindow follows the same pattern for idDisposed. It allocates a fresh static
        /// dictionary, then records 223 positions from the same HideCondition arguments in the same
        /// order. The two fields hold separate dictionary objects, so a change to one, whether made
        /// by this method or elsewhere, leaves the other unchanged. Running one method does not
        /// fill the other field, so code that reads both tables depends on both methods having run.
        /// </summary>
        static void SelectWindow()
        {
            // As with nameEnabled, the field is replaced before the first entry is added. An
            // exception from HideCondition, or from a null key, partway through leaves idDisposed
            // pointing at a partial table rather than at its previous contents.
            idDisposed = new Dictionary<string, int>();
            // Numbering starts again at 0 and climbs by one per line, so value n marks the n-th
            // assignment counted from zero, independently of the numbering in PublishBookmark.
            idDisposed[DialogSet.HideCondition(30788)] = 0;
            idDisposed[DialogSet.HideCondition(30799)] = 1;
            idDisposed[DialogSet.HideCondition(30812)] = 2;
            idDisposed[DialogSet.HideCondition(30829)] = 3;
            idDisposed[DialogSet.HideCondition(30850)] = 4;
            idDisposed[DialogSet.HideCondition(30863)] = 5;
            idDisposed[DialogSet.HideCondition(30878)] = 6;
            idDisposed[DialogSet.HideCondition(31673)] = 7;
            idDisposed[DialogSet.HideCondition(30918)] = 8;
            idDisposed[DialogSet.HideCondition(30937)] = 9;
            idDisposed[DialogSet.HideCondition(30958)] = 10;
            idDisposed[DialogSet.HideCondition(30975)] = 11;
            idDisposed[DialogSet.HideCondition(30984)] = 12;
            idDisposed[DialogSet.HideCondition(30995)] = 13;
            idDisposed[DialogSet.HideCondition(31008)] = 14;
            idDisposed[DialogSet.HideCondition(31021)] = 15;
            idDisposed[DialogSet.HideCondition(31032)] = 16;
            idDisposed[DialogSet.HideCondition(31041)] = 17;
            idDisposed[DialogSet.HideCondition(31048)] = 18;
            idDisposed[DialogSet.HideCondition(31055)] = 19;
            idDisposed[DialogSet.HideCondition(31066)] = 20;
            idDisposed[DialogSet.HideCondition(31075)] = 21;
            idDisposed[DialogSet.HideCondition(31084)] = 22;
            idDisposed[DialogSet.HideCondition(31091)] = 23;
            idDisposed[DialogSet.HideCondition(31102)] = 24;
            idDisposed[DialogSet.HideCondition(31113)] = 25;
            idDisposed[DialogSet.HideCondition(31122)] = 26;
            idDisposed[DialogSet.HideCondition(31133)] = 27;
            idDisposed[DialogSet.HideCondition(31152)] = 28;
            idDisposed[DialogSet.HideCondition(31161)] = 29;
            idDisposed[DialogSet.HideCondition(31172)] = 30;
            idDisposed[DialogSet.HideCondition(31187)] = 31;
            idDisposed[DialogSet.HideCondition(31204)] = 32;
            idDisposed[DialogSet.HideCondition(31209)] = 33;
            idDisposed[DialogSet.HideCondition(31212)] = 34;
            idDisposed[DialogSet.HideCondition(31215)] = 35;
            idDisposed[DialogSet.HideCondition(31218)] = 36;
            idDisposed[DialogSet.HideCondition(31221)] = 37;
            idDisposed[DialogSet.HideCondition(31224)] = 38;
            idDisposed[DialogSet.HideCondition(31227)] = 39;
            // 166 maps to 40 here exactly as in nameEnabled. Keeping the lines aligned between the
            // two methods is what keeps both tables giving the same answer for a key. Editing one
            // method without the other makes them disagree from the changed line onward.
            idDisposed[DialogSet.HideCondition(166)] = 40;
            idDisposed[DialogSet.HideCondition(31230)] = 41;
            idDisposed[DialogSet.HideCondition(31233)] = 42;
            idDisposed[DialogSet.HideCondition(31236)] = 43;
            idDisposed[DialogSet.HideCondition(31239)] = 44;
            idDisposed[DialogSet.HideCondition(31242)] = 45;
            idDisposed[DialogSet.HideCondition(31245)] = 46;
            idDisposed[DialogSet.HideCondition(31248)] = 47;
            idDisposed[DialogSet.HideCondition(31251)] = 48;
            idDisposed[DialogSet.HideCondition(31254)] = 49;
            idDisposed[DialogSet.HideCondition(31257)] = 50;
            idDisposed[DialogSet.HideCondition(31260)] = 51;
            idDisposed[DialogSet.HideCondition(31263)] = 52;
            idDisposed[DialogSet.HideCondition(31266)] = 53;
            idDisposed[DialogSet.HideCondition(163)] = 54;
            idDisposed[DialogSet.HideCondition(31269)] = 55;
            idDisposed[DialogSet.HideCondition(31272)] = 56;
            idDisposed[DialogSet.HideCondition(31275)] = 57;
            idDisposed[DialogSet.HideCondition(31278)] = 58;
            idDisposed[DialogSet.HideCondition(31281)] = 59;
            idDisposed[DialogSet.HideCondition(31304)] = 60;
            idDisposed[DialogSet.HideCondition(31323)] = 61;
            idDisposed[DialogSet.HideCondition(31348)] = 62;
            idDisposed[DialogSet.HideCondition(31371)] = 63;
            idDisposed[DialogSet.HideCondition(32095)] = 64;
            idDisposed[DialogSet.HideCondition(31411)] = 65;
            idDisposed[DialogSet.HideCondition(31414)] = 66;
            idDisposed[DialogSet.HideCondition(31417)] = 67;
            idDisposed[DialogSet.HideCondition(31420)] = 68;
            idDisposed[DialogSet.HideCondition(31423)] = 69;
            idDisposed[DialogSet.HideCondition(31426)] = 70;
            idDisposed[DialogSet.HideCondition(31429)] = 71;
            idDisposed[DialogSet.HideCondition(31432)] = 72;
            idDisposed[DialogSet.HideCondition(31435)] = 73;
            idDisposed[DialogSet.HideCondition(31438)] = 74;
            idDisposed[DialogSet.HideCondition(31441)] = 75;
            idDisposed[DialogSet.HideCondition(31444)] = 76;
            idDisposed[DialogSet.HideCondition(31447)] = 77;
            idDisposed[DialogSet.HideCondition(31450)] = 78;
            idDisposed[DialogSet.HideCondition(31453)] = 79;
            idDisposed[DialogSet.HideCondition(31456)] = 80;
            idDisposed[DialogSet.HideCondition(31459)] = 81;
            idDisposed[DialogSet.HideCondition(31462)] = 82;
            idDisposed[DialogSet.HideCondition(31465)] = 83;
            idDisposed[DialogSet.HideCondition(31468)] = 84;
            idDisposed[DialogSet.HideCondition(31471)] = 85;
            idDisposed[DialogSet.HideCondition(31474)] = 86;
            idDisposed[DialogSet.HideCondition(31477)] = 87;
            idDisposed[DialogSet.HideCondition(31480)] = 88;
            idDisposed[DialogSet.HideCondition(31483)] = 89;
            idDisposed[DialogSet.HideCondition(31486)] = 90;
            idDisposed[DialogSet.HideCondition(31489)] = 91;
            idDisposed[DialogSet.HideCondition(31508)] = 92;
            idDisposed[DialogSet.HideCondition(31515)] = 93;
            idDisposed[DialogSet.HideCondition(31536)] = 94;
            // The repeated argument 31907 behaves as in PublishBookmark. With the same string each
            // time, the assignments for 95, 97, 109, 111, 112 and 117 are each overwritten, and
            // 125 is the value left for that key in idDisposed.
            idDisposed[DialogSet.HideCondition(31907)] = 95;
            idDisposed[DialogSet.HideCondition(37881)] = 96;
            idDisposed[DialogSet.HideCondition(31907)] = 97;
            idDisposed[DialogSet.HideCondition(31920)] = 98;
            idDisposed[DialogSet.HideCondition(31628)] = 99;
            idDisposed[DialogSet.HideCondition(31949)] = 100;
            idDisposed[DialogSet.HideCondition(32030)] = 101;
            idDisposed[DialogSet.HideCondition(31827)] = 102;
            idDisposed[DialogSet.HideCondition(31840)] = 103;
            idDisposed[DialogSet.HideCondition(32117)] = 104;
            idDisposed[DialogSet.HideCondition(32047)] = 105;
            idDisposed[DialogSet.HideCondition(33141)] = 106;
            idDisposed[DialogSet.HideCondition(31748)] = 107;
            idDisposed[DialogSet.HideCondition(32349)] = 108;
            idDisposed[DialogSet.HideCondition(31907)] = 109;
            idDisposed[DialogSet.HideCondition(33254)] = 110;
            idDisposed[DialogSet.HideCondition(31907)] = 111;
            idDisposed[DialogSet.HideCondition(31907)] = 112;
            idDisposed[DialogSet.HideCondition(31392)] = 113;
            idDisposed[DialogSet.HideCondition(30897)] = 114;
            idDisposed[DialogSet.HideCondition(31696)] = 115;
            idDisposed[DialogSet.HideCondition(31974)] = 116;
            idDisposed[DialogSet.HideCondition(31907)] = 117;
            idDisposed[DialogSet.HideCondition(31814)] = 118;
            idDisposed[DialogSet.HideCondition(32282)] = 119;
            idDisposed[DialogSet.HideCondition(32138)] = 120;
            idDisposed[DialogSet.HideCondition(32502)] = 121;
            idDisposed[DialogSet.HideCondition(33606)] = 122;
            idDisposed[DialogSet.HideCondition(31775)] = 123;
            idDisposed[DialogSet.HideCondition(32427)] = 124;
            idDisposed[DialogSet.HideCondition(31907)] = 125;
            idDisposed[DialogSet.HideCondition(33719)] = 126;
            idDisposed[DialogSet.HideCondition(33235)] = 127;
            idDisposed[DialogSet.HideCondition(31557)] = 128;
            idDisposed[DialogSet.HideCondition(31578)] = 129;
            idDisposed[DialogSet.HideCondition(31587)] = 130;
            idDisposed[DialogSet.HideCondition(31656)] = 131;
            idDisposed[DialogSet.HideCondition(31621)] = 132;
            idDisposed[DialogSet.HideCondition(32607)] = 133;
            idDisposed[DialogSet.HideCondition(31641)] = 134;
            idDisposed[DialogSet.HideCondition(32192)] = 135;
            idDisposed[DialogSet.HideCondition(32783)] = 136;
            idDisposed[DialogSet.HideCondition(32300)] = 137;
            idDisposed[DialogSet.HideCondition(31721)] = 138;
            idDisposed[DialogSet.HideCondition(32476)] = 139;
            // Like the matching line for nameEnabled, this reuses 30995 from value 13. If the
            // string is the same, idDisposed keeps 140 for it and never returns 13.
            idDisposed[DialogSet.HideCondition(30995)] = 140;
            idDisposed[DialogSet.HideCondition(32700)] = 141;
            idDisposed[DialogSet.HideCondition(32149)] = 142;
            idDisposed[DialogSet.HideCondition(32626)] = 143;
            idDisposed[DialogSet.HideCondition(32543)] = 144;
            idDisposed[DialogSet.HideCondition(32677)] = 145;
            idDisposed[DialogSet.HideCondition(32756)] = 146;
            idDisposed[DialogSet.HideCondition(32106)] = 147;
            idDisposed[DialogSet.HideCondition(32497)] = 148;
            idDisposed[DialogSet.HideCondition(31888)] = 149;
            idDisposed[DialogSet.HideCondition(31859)] = 150;
            idDisposed[DialogSet.HideCondition(32218)] = 151;
            idDisposed[DialogSet.HideCondition(32453)] = 152;
            idDisposed[DialogSet.HideCondition(32354)] = 153;
            idDisposed[DialogSet.HideCondition(32001)] = 154;
            idDisposed[DialogSet.HideCondition(32573)] = 155;
            idDisposed[DialogSet.HideCondition(32528)] = 156;
            idDisposed[DialogSet.HideCondition(32650)] = 157;
            idDisposed[DialogSet.HideCondition(32070)] = 158;
            idDisposed[DialogSet.HideCondition(32857)] = 159;
            idDisposed[DialogSet.HideCondition(32802)] = 160;
            idDisposed[DialogSet.HideCondition(32815)] = 161;
            idDisposed[DialogSet.HideCondition(32881)] = 162;
            idDisposed[DialogSet.HideCondition(32838)] = 163;
            idDisposed[DialogSet.HideCondition(32870)] = 164;
            idDisposed[DialogSet.HideCondition(32295)] = 165;
            idDisposed[DialogSet.HideCondition(32894)] = 166;
            idDisposed[DialogSet.HideCondition(32966)] = 167;
            idDisposed[DialogSet.HideCondition(32911)] = 168;
            idDisposed[DialogSet.HideCondition(32924)] = 169;
            idDisposed[DialogSet.HideCondition(32947)] = 170;
            idDisposed[DialogSet.HideCondition(33034)] = 171;
            idDisposed[DialogSet.HideCondition(32979)] = 172;
            idDisposed[DialogSet.HideCondition(32992)] = 173;
            idDisposed[DialogSet.HideCondition(33015)] = 174;
            idDisposed[DialogSet.HideCondition(32521)] = 175;
            idDisposed[DialogSet.HideCondition(33047)] = 176;
            idDisposed[DialogSet.HideCondition(33115)] = 177;
            idDisposed[DialogSet.HideCondition(33060)] = 178;
            idDisposed[DialogSet.HideCondition(33073)] = 179;
            idDisposed[DialogSet.HideCondition(33128)] = 180;
            idDisposed[DialogSet.HideCondition(33096)] = 181;
            idDisposed[DialogSet.HideCondition(32739)] = 182;
            idDisposed[DialogSet.HideCondition(32336)] = 183;
            idDisposed[DialogSet.HideCondition(33209)] = 184;
            idDisposed[DialogSet.HideCondition(33154)] = 185;
            idDisposed[DialogSet.HideCondition(33167)] = 186;
            idDisposed[DialogSet.HideCondition(33190)] = 187;
            idDisposed[DialogSet.HideCondition(33222)] = 188;
            idDisposed[DialogSet.HideCondition(32562)] = 189;
            idDisposed[DialogSet.HideCondition(32432)] = 190;
            idDisposed[DialogSet.HideCondition(33322)] = 191;
            idDisposed[DialogSet.HideCondition(33267)] = 192;
            idDisposed[DialogSet.HideCondition(33280)] = 193;
            idDisposed[DialogSet.HideCondition(33346)] = 194;
            idDisposed[DialogSet.HideCondition(33303)] = 195;
            idDisposed[DialogSet.HideCondition(33335)] = 196;
            idDisposed[DialogSet.HideCondition(32379)] = 197;
            idDisposed[DialogSet.HideCondition(33359)] = 198;
            idDisposed[DialogSet.HideCondition(33431)] = 199;
            idDisposed[DialogSet.HideCondition(33376)] = 200;
            idDisposed[DialogSet.HideCondition(33389)] = 201;
            idDisposed[DialogSet.HideCondition(33412)] = 202;
            idDisposed[DialogSet.HideCondition(33499)] = 203;
            idDisposed[DialogSet.HideCondition(33444)] = 204;
            idDisposed[DialogSet.HideCondition(33457)] = 205;
            idDisposed[DialogSet.HideCondition(33480)] = 206;
            idDisposed[DialogSet.HideCondition(32732)] = 207;
            idDisposed[DialogSet.HideCondition(33512)] = 208;
            idDisposed[DialogSet.HideCondition(33580)] = 209;
            idDisposed[DialogSet.HideCondition(33525)] = 210;
            idDisposed[DialogSet.HideCondition(33538)] = 211;
            idDisposed[DialogSet.HideCondition(33593)] = 212;
            idDisposed[DialogSet.HideCondition(33561)] = 213;
            idDisposed[DialogSet.HideCondition(32594)] = 214;
            idDisposed[DialogSet.HideCondition(32414)] = 215;
            idDisposed[DialogSet.HideCondition(33674)] = 216;
            idDisposed[DialogSet.HideCondition(33619)] = 217;
            idDisposed[DialogSet.HideCondition(33632)] = 218;
            idDisposed[DialogSet.HideCondition(33655)] = 219;
            idDisposed[DialogSet.HideCondition(33687)] = 220;
            idDisposed[DialogSet.HideCondition(32639)] = 221;
            // This final assignment writes 222, and the method then returns without any signal
            // that the table is complete. Ordering between this call and any reader of idDisposed
            // rests entirely on the caller.
            idDisposed[DialogSet.HideCondition(33700)] = 222;
        }

        #endregion
    }
}
