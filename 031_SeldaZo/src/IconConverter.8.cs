/*
 * Builds a static lookup table that maps strings to integers from 0 to 222. A single private
 * static method allocates a new Dictionary<string, int>, stores it in a private static field, and
 * fills it with a long run of indexer assignments. Each key is the string returned by
 * NodeResolver.TestPartition for a fixed integer argument. Most values are assigned to two keys,
 * so the table is many-to-one. The field stays null until that method runs, and because
 * assignments overwrite, a key produced more than once keeps the value from its last assignment.
 */
using System.Collections.Generic;
using System.Windows;
using MivaFen;

using System.Windows.Controls;

namespace SeldaZo
{
    /// <summary>
    /// With no access modifier the class is internal. The members shown here are all static, so the
    /// table is one copy shared by every IconConverter object, and reading it needs no instance.
    /// Nothing shown depends on what LineSettings provides.
    /// </summary>
    class IconConverter : LineSettings
    {
        /// <summary>
        /// The field holds the table and is null until RegisterMethod has run. The method takes no
        /// arguments and returns nothing, so its only effect is to replace what the field refers
        /// to. Because the field is private, only code inside IconConverter can reach the table,
        /// and such code must run RegisterMethod first or it will be working with a null reference.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> propStoreHeader; 		private static void RegisterMethod()
        {
            // A fresh dictionary is made on every call rather than clearing the old one. Running
            // the method again therefore rebuilds the whole table from scratch. The field points
            // at the new, empty dictionary before the first entry is written. No comparer is
            // passed, so string keys use ordinal, case-sensitive equality, and two keys that
            // differ only in letter case are separate entries.
            propStoreHeader = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are written with the indexer rather than Add, so a key that is already
            // present is overwritten instead of raising ArgumentException. That is what lets
            // repeated arguments further down replace earlier values. If TestPartition returned
            // null, the indexer would throw ArgumentNullException and the field would be left
            // holding a partly filled table. Value 0 gets a single key here, unlike the pairs that
            // follow.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31891)] = 0;
            // From here each value up to 94 is written twice in a row under two different
            // arguments. For example, the keys from TestPartition(41223) and TestPartition(31902)
            // both map to 1. A value therefore cannot be turned back into one unique key.
            // TestPartition is called afresh for every entry each time this method runs; this
            // class keeps none of the strings apart from the dictionary keys.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41223)] = 1;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31902)] = 1;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41228)] = 2;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31915)] = 2;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41233)] = 3;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31932)] = 3;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41242)] = 4;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31953)] = 4;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41247)] = 5;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31966)] = 5;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41252)] = 6;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31981)] = 6;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41257)] = 7;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32770)] = 7;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41266)] = 8;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32021)] = 8;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41275)] = 9;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32040)] = 9;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41284)] = 10;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32061)] = 10;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41291)] = 11;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32078)] = 11;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41298)] = 12;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32087)] = 12;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41305)] = 13;
            // The argument 32098 is used again further down, where the same key is set to 141. If
            // TestPartition gives equal strings for equal arguments, that later write wins. Value
            // 13 is then reached only through the key from 41305. Swapping the order of these two
            // assignments would change which value that key ends with.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32098)] = 13;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41312)] = 14;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32111)] = 14;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41319)] = 15;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32124)] = 15;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41326)] = 16;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32135)] = 16;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41335)] = 17;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32144)] = 17;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41342)] = 18;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32151)] = 18;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41349)] = 19;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32158)] = 19;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41356)] = 20;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32169)] = 20;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41363)] = 21;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32178)] = 21;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41370)] = 22;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32187)] = 22;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41377)] = 23;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32194)] = 23;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41384)] = 24;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32205)] = 24;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41391)] = 25;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32216)] = 25;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41398)] = 26;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32225)] = 26;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41405)] = 27;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32236)] = 27;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41412)] = 28;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32255)] = 28;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41419)] = 29;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32264)] = 29;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41424)] = 30;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32275)] = 30;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41429)] = 31;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32290)] = 31;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41434)] = 32;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32307)] = 32;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41439)] = 33;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32312)] = 33;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41446)] = 34;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32315)] = 34;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41453)] = 35;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32318)] = 35;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41460)] = 36;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32321)] = 36;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41467)] = 37;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32324)] = 37;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41474)] = 38;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32327)] = 38;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41481)] = 39;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32330)] = 39;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41488)] = 40;
            // Argument 166 sits among five-digit arguments but is handled the same way, as the
            // second key for 40. An argument affects the table only through the string
            // TestPartition returns for it.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(166)] = 40;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41495)] = 41;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32333)] = 41;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41502)] = 42;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32336)] = 42;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41509)] = 43;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32339)] = 43;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41516)] = 44;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32342)] = 44;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41523)] = 45;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32345)] = 45;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41530)] = 46;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32348)] = 46;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41537)] = 47;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32351)] = 47;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41544)] = 48;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32354)] = 48;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41551)] = 49;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32357)] = 49;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41558)] = 50;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32360)] = 50;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41565)] = 51;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32363)] = 51;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41572)] = 52;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32366)] = 52;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41579)] = 53;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32369)] = 53;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41586)] = 54;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(163)] = 54;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41593)] = 55;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32372)] = 55;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41600)] = 56;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32375)] = 56;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41607)] = 57;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32378)] = 57;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41614)] = 58;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32381)] = 58;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41621)] = 59;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32384)] = 59;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41628)] = 60;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32407)] = 60;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41635)] = 61;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32426)] = 61;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41642)] = 62;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32451)] = 62;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41649)] = 63;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32474)] = 63;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41656)] = 64;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33192)] = 64;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41663)] = 65;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32514)] = 65;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41670)] = 66;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32517)] = 66;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41677)] = 67;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32520)] = 67;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41684)] = 68;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(30634)] = 68;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41691)] = 69;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32523)] = 69;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41698)] = 70;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32526)] = 70;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41705)] = 71;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(31032)] = 71;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41712)] = 72;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32529)] = 72;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41719)] = 73;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32532)] = 73;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41726)] = 74;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32535)] = 74;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41733)] = 75;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32538)] = 75;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41740)] = 76;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32541)] = 76;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41747)] = 77;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32544)] = 77;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41754)] = 78;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32547)] = 78;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41761)] = 79;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32550)] = 79;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41768)] = 80;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32553)] = 80;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41777)] = 81;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32556)] = 81;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41784)] = 82;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32559)] = 82;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41793)] = 83;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32562)] = 83;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41800)] = 84;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32565)] = 84;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41807)] = 85;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32568)] = 85;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41814)] = 86;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32571)] = 86;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41821)] = 87;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32574)] = 87;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41828)] = 88;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32577)] = 88;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41835)] = 89;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32580)] = 89;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41842)] = 90;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32583)] = 90;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41849)] = 91;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32586)] = 91;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41856)] = 92;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32605)] = 92;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41863)] = 93;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32612)] = 93;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41870)] = 94;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32633)] = 94;
            // Value 95 gets one key here, from argument 33004. That argument recurs below with 97,
            // 109, 111, 112, 117 and finally 125. If equal arguments yield equal strings, each
            // recurrence overwrites the one before, so the key holds 95 after this line, 97 after
            // the next use, and so on until it ends at 125. No other key maps to 95, so once the
            // method returns, no key is left with that value.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 95;
            // Pairs resume with 96, whose two keys come from 41879 and 38978. The pattern
            // continues up to 109, with the recurring 33004 key mixed in.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41879)] = 96;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(38978)] = 96;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41886)] = 97;
            // Second write to the 33004 key, replacing 95 with 97. Value 97 stays reachable
            // through the key from 41886 on the line before, even after this key is overwritten
            // again.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 97;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41893)] = 98;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33017)] = 98;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41900)] = 99;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32725)] = 99;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41907)] = 100;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33046)] = 100;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41914)] = 101;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33127)] = 101;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41921)] = 102;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32924)] = 102;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41930)] = 103;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32937)] = 103;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41937)] = 104;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33214)] = 104;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41946)] = 105;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33144)] = 105;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41953)] = 106;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34238)] = 106;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41960)] = 107;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32845)] = 107;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41967)] = 108;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33446)] = 108;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41974)] = 109;
            // Another overwrite of the 33004 key, now with 109. The key from 41974 is the one that
            // still maps to 109 once the method ends.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 109;
            // Values 110 through 127 each get exactly one assignment in this block instead of a
            // pair. Several of them go to the recurring 33004 key. Under equal strings for equal
            // arguments, 111, 112 and 117 are overwritten before the method ends and keep no key.
            // Values 110, 113 to 116, 118 to 124, 126 and 127 keep one key each, and 125 keeps the
            // 33004 key.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34351)] = 110;
            // 111 and 112 go to the same 33004 key on consecutive lines, so the write of 111 is
            // replaced at once by 112.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 111;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 112;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32495)] = 113;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32000)] = 114;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32793)] = 115;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33071)] = 116;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 117;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32911)] = 118;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33379)] = 119;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33235)] = 120;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33599)] = 121;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34703)] = 122;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32872)] = 123;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33524)] = 124;
            // Last use of argument 33004. Under equal strings for equal arguments, its key maps to
            // 125 once the method returns. Code that reads that key gets 125, never 95, 97, 109,
            // 111, 112 or 117.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33004)] = 125;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34816)] = 126;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34332)] = 127;
            // No assignment uses the value 128: the values jump from 127 straight to 129, where
            // paired keys resume. A value lying between 0 and 222 is therefore not proof that it
            // appears in the table.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41981)] = 129;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32654)] = 129;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41990)] = 130;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32675)] = 130;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(41999)] = 131;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32684)] = 131;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42008)] = 132;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32753)] = 132;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42017)] = 133;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32718)] = 133;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42026)] = 134;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33704)] = 134;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42035)] = 135;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32738)] = 135;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42044)] = 136;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33289)] = 136;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42053)] = 137;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33880)] = 137;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42062)] = 138;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33397)] = 138;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42071)] = 139;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32818)] = 139;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42080)] = 140;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33573)] = 140;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42089)] = 141;
            // Second use of argument 32098, set to 141 here after being set to 13 higher up. Under
            // equal strings for equal arguments, this write decides the final value of that key.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32098)] = 141;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42098)] = 142;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33797)] = 142;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42107)] = 143;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33246)] = 143;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42116)] = 144;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33723)] = 144;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42125)] = 145;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33640)] = 145;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42134)] = 146;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33774)] = 146;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42143)] = 147;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33853)] = 147;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42152)] = 148;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33203)] = 148;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42161)] = 149;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33594)] = 149;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42170)] = 150;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32985)] = 150;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42179)] = 151;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(32956)] = 151;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42188)] = 152;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33315)] = 152;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42197)] = 153;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33550)] = 153;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42206)] = 154;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33451)] = 154;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42215)] = 155;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33098)] = 155;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42224)] = 156;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33670)] = 156;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42233)] = 157;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33625)] = 157;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42242)] = 158;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33747)] = 158;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42251)] = 159;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33167)] = 159;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42260)] = 160;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33954)] = 160;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42278)] = 161;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33912)] = 161;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42287)] = 162;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33978)] = 162;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42296)] = 163;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33935)] = 163;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42305)] = 164;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33967)] = 164;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42314)] = 165;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33392)] = 165;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42323)] = 166;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33991)] = 166;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42332)] = 167;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34063)] = 167;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42341)] = 168;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34008)] = 168;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42350)] = 169;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34021)] = 169;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42359)] = 170;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34044)] = 170;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42368)] = 171;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34131)] = 171;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42377)] = 172;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34076)] = 172;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42386)] = 173;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34089)] = 173;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42395)] = 174;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34112)] = 174;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42404)] = 175;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33618)] = 175;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42413)] = 176;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34144)] = 176;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42422)] = 177;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34212)] = 177;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42431)] = 178;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34157)] = 178;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42440)] = 179;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34170)] = 179;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42449)] = 180;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34225)] = 180;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42458)] = 181;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34193)] = 181;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42467)] = 182;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33836)] = 182;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42476)] = 183;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33433)] = 183;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42485)] = 184;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34306)] = 184;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42494)] = 185;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34251)] = 185;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42503)] = 186;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34264)] = 186;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42512)] = 187;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34287)] = 187;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42521)] = 188;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34319)] = 188;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42530)] = 189;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33659)] = 189;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42539)] = 190;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33529)] = 190;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42548)] = 191;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34419)] = 191;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42557)] = 192;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34364)] = 192;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42566)] = 193;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34377)] = 193;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42575)] = 194;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34443)] = 194;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42584)] = 195;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34400)] = 195;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42593)] = 196;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34432)] = 196;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42602)] = 197;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33476)] = 197;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42611)] = 198;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34456)] = 198;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42620)] = 199;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34528)] = 199;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42629)] = 200;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34473)] = 200;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42638)] = 201;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34486)] = 201;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42647)] = 202;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34509)] = 202;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42656)] = 203;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34596)] = 203;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42665)] = 204;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34541)] = 204;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42674)] = 205;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34554)] = 205;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42683)] = 206;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34577)] = 206;
            // Value 207 gets a single key, from argument 33829, breaking the pair pattern for one
            // step. Pairs return from 208 on.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33829)] = 207;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42692)] = 208;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34609)] = 208;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42701)] = 209;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34677)] = 209;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42710)] = 210;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34622)] = 210;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42719)] = 211;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34635)] = 211;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42728)] = 212;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34690)] = 212;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42737)] = 213;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34658)] = 213;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42746)] = 214;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33691)] = 214;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42755)] = 215;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33511)] = 215;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42764)] = 216;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34771)] = 216;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42773)] = 217;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34716)] = 217;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42782)] = 218;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34729)] = 218;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42791)] = 219;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34752)] = 219;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42800)] = 220;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34784)] = 220;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(42809)] = 221;
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(33736)] = 221;
            // The final assignment gives 222, the largest value stored, to one key, so every
            // lookup that succeeds returns a value from 0 to 222. A string not produced by any of
            // these calls is absent from the table. Reading such a string with the indexer throws
            // KeyNotFoundException, while TryGetValue returns false and sets its out value to 0.
            // That 0 is also the value stored for the key from 31891, so only the returned flag
            // tells the two cases apart.
            propStoreHeader[global::SeldaZo.NodeResolver.TestPartition(34797)] = 222;
        }
    }
}
