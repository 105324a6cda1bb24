/*
 * Builds two lookup tables that turn strings into small integer codes, and sets two numeric fields
 * when an instance is created. CopyMemory fills pathID and EditStore fills nameDisposed. Each gets
 * every key by calling SelectionType.CopyPackage with a fixed integer and pairs it with a value
 * that counts up from 0 to 222 in the order the entries are written. Both methods pass the same
 * arguments in the same order, so the two tables hold equal pairs while staying separate
 * Dictionary instances. Each method replaces its field outright, so it has to run before the
 * matching table is read.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{

    internal partial class SolutionAttribute : PackageDictionary
    {

        /// <summary>
        /// Only sets the two numeric fields. It calls neither CopyMemory nor EditStore, so creating
        /// an instance leaves pathID and nameDisposed as they were. Being internal, it cannot be
        /// called from other assemblies unless they are granted internal access.
        /// </summary>
        internal SolutionAttribute()
        {
            // 0x0800 is 2048 in decimal, eight times the 0x0100 (256) given to AllocateAddin next.
            // Each literal has a single bit set: bit 11 here and bit 8 there.
            lineToken = 0x0800;
            // Nothing in this constructor reads either value after setting it, so the two
            // assignments do not depend on each other within the constructor.
            AllocateAddin = 0x0100;
        }

        /// <summary>
        /// Rebuilds pathID from scratch: it creates a fresh dictionary, then makes 223 indexer
        /// assignments in the order written. Because the method is private and static, it works on
        /// the shared table rather than on an instance, and only code inside SolutionAttribute can
        /// call it. A second call throws away the first table along with anything added to it
        /// since.
        /// </summary>
        private static void CopyMemory()
        {
            // The field takes the new, empty dictionary before any entry goes in, so code that
            // reads pathID while this method runs sees a partly filled table. If a CopyPackage
            // call throws, or returns null (which the Dictionary indexer rejects with
            // ArgumentNullException), pathID keeps only the entries added before the failure. The
            // default string comparer is used, so lookups need an exact, case-sensitive ordinal
            // match.
            pathID = new Dictionary<String, int>();     

            // Each line adds two entries, the left one first, and the values run 0, 1, 2 onward in
            // that order: the string from CopyPackage(30750) maps to 0 and the one from
            // CopyPackage(30761) to 1. The indexer setter is used rather than Add, so an equal key
            // later in the list replaces the earlier value instead of throwing.
            pathID[SelectionType.CopyPackage(30750)] = 0; pathID[SelectionType.CopyPackage(30761)] = 1;
            pathID[SelectionType.CopyPackage(30774)] = 2; pathID[SelectionType.CopyPackage(30791)] = 3;
            pathID[SelectionType.CopyPackage(30812)] = 4; pathID[SelectionType.CopyPackage(30825)] = 5;
            // Argument order does not track the values: 31614 gives 7, between 30840 (6) and 30880
            // (8). An entry's value therefore comes from its place in this list, not from its
            // argument.
            pathID[SelectionType.CopyPackage(30840)] = 6; pathID[SelectionType.CopyPackage(31614)] = 7;
            pathID[SelectionType.CopyPackage(30880)] = 8; pathID[SelectionType.CopyPackage(30899)] = 9;
            pathID[SelectionType.CopyPackage(30920)] = 10; pathID[SelectionType.CopyPackage(30937)] = 11;
            pathID[SelectionType.CopyPackage(30946)] = 12; pathID[SelectionType.CopyPackage(30957)] = 13;
            pathID[SelectionType.CopyPackage(30970)] = 14; pathID[SelectionType.CopyPackage(30983)] = 15;
            pathID[SelectionType.CopyPackage(30994)] = 16; pathID[SelectionType.CopyPackage(31003)] = 17;
            pathID[SelectionType.CopyPackage(31010)] = 18; pathID[SelectionType.CopyPackage(31017)] = 19;
            pathID[SelectionType.CopyPackage(31028)] = 20; pathID[SelectionType.CopyPackage(31037)] = 21;
            pathID[SelectionType.CopyPackage(31046)] = 22; pathID[SelectionType.CopyPackage(31053)] = 23;
            pathID[SelectionType.CopyPackage(31064)] = 24; pathID[SelectionType.CopyPackage(31075)] = 25;
            pathID[SelectionType.CopyPackage(31084)] = 26; pathID[SelectionType.CopyPackage(31095)] = 27;
            pathID[SelectionType.CopyPackage(31114)] = 28; pathID[SelectionType.CopyPackage(31123)] = 29;
            pathID[SelectionType.CopyPackage(31134)] = 30; pathID[SelectionType.CopyPackage(31149)] = 31;
            pathID[SelectionType.CopyPackage(31166)] = 32; pathID[SelectionType.CopyPackage(31171)] = 33;
            pathID[SelectionType.CopyPackage(31174)] = 34; pathID[SelectionType.CopyPackage(31177)] = 35;
            pathID[SelectionType.CopyPackage(31180)] = 36; pathID[SelectionType.CopyPackage(31183)] = 37;
            pathID[SelectionType.CopyPackage(31186)] = 38; pathID[SelectionType.CopyPackage(31189)] = 39;
            // Small arguments sit among the large ones: 166 supplies the key for 40 and, further
            // down, 163 supplies the key for 54.
            pathID[SelectionType.CopyPackage(166)] = 40; pathID[SelectionType.CopyPackage(31192)] = 41;
            pathID[SelectionType.CopyPackage(31195)] = 42; pathID[SelectionType.CopyPackage(31198)] = 43;
            pathID[SelectionType.CopyPackage(31201)] = 44; pathID[SelectionType.CopyPackage(31204)] = 45;
            pathID[SelectionType.CopyPackage(31207)] = 46; pathID[SelectionType.CopyPackage(31210)] = 47;
            pathID[SelectionType.CopyPackage(31213)] = 48; pathID[SelectionType.CopyPackage(31216)] = 49;
            pathID[SelectionType.CopyPackage(31219)] = 50; pathID[SelectionType.CopyPackage(31222)] = 51;
            pathID[SelectionType.CopyPackage(31225)] = 52; pathID[SelectionType.CopyPackage(31228)] = 53;
            pathID[SelectionType.CopyPackage(163)] = 54; pathID[SelectionType.CopyPackage(31231)] = 55;
            // 30680 gives 56. The nearby arguments 30689, 30698, 30686, 30683, 30692 and 30695
            // turn up later for 67, 72, 76, 77, 86 and 89, out of their numeric order.
            pathID[SelectionType.CopyPackage(30680)] = 56; pathID[SelectionType.CopyPackage(31234)] = 57;
            pathID[SelectionType.CopyPackage(31237)] = 58; pathID[SelectionType.CopyPackage(31240)] = 59;
            pathID[SelectionType.CopyPackage(31263)] = 60; pathID[SelectionType.CopyPackage(31282)] = 61;
            pathID[SelectionType.CopyPackage(31307)] = 62; pathID[SelectionType.CopyPackage(31330)] = 63;
            // 32036 gives 64 while its neighbours sit near 31330 and 31370. The values stay
            // consecutive even where the arguments jump.
            pathID[SelectionType.CopyPackage(32036)] = 64; pathID[SelectionType.CopyPackage(31370)] = 65;
            pathID[SelectionType.CopyPackage(31373)] = 66; pathID[SelectionType.CopyPackage(30689)] = 67;
            pathID[SelectionType.CopyPackage(31376)] = 68; pathID[SelectionType.CopyPackage(31379)] = 69;
            pathID[SelectionType.CopyPackage(31382)] = 70; pathID[SelectionType.CopyPackage(31385)] = 71;
            pathID[SelectionType.CopyPackage(30698)] = 72; pathID[SelectionType.CopyPackage(31388)] = 73;
            pathID[SelectionType.CopyPackage(31391)] = 74; pathID[SelectionType.CopyPackage(31394)] = 75;
            pathID[SelectionType.CopyPackage(30686)] = 76; pathID[SelectionType.CopyPackage(30683)] = 77;
            pathID[SelectionType.CopyPackage(31397)] = 78; pathID[SelectionType.CopyPackage(31400)] = 79;
            pathID[SelectionType.CopyPackage(31403)] = 80; pathID[SelectionType.CopyPackage(31406)] = 81;
            pathID[SelectionType.CopyPackage(31409)] = 82; pathID[SelectionType.CopyPackage(31412)] = 83;
            pathID[SelectionType.CopyPackage(31415)] = 84; pathID[SelectionType.CopyPackage(31418)] = 85;
            pathID[SelectionType.CopyPackage(30692)] = 86; pathID[SelectionType.CopyPackage(31421)] = 87;
            pathID[SelectionType.CopyPackage(31424)] = 88; pathID[SelectionType.CopyPackage(30695)] = 89;
            pathID[SelectionType.CopyPackage(31427)] = 90; pathID[SelectionType.CopyPackage(31430)] = 91;
            pathID[SelectionType.CopyPackage(31449)] = 92; pathID[SelectionType.CopyPackage(31456)] = 93;
            // 31848 is first used here for 95 and is passed again for 97, 109, 111, 112, 117 and
            // 125. If it yields the same string each time, each later assignment overwrites the
            // one before it, so a lookup of that string returns 125 and the other six values are
            // held by no key.
            pathID[SelectionType.CopyPackage(31477)] = 94; pathID[SelectionType.CopyPackage(31848)] = 95;
            // 37822 is the largest argument in the list and gives 96. The second use of 31848, for
            // 97, follows on the same line.
            pathID[SelectionType.CopyPackage(37822)] = 96; pathID[SelectionType.CopyPackage(31848)] = 97;
            pathID[SelectionType.CopyPackage(31861)] = 98; pathID[SelectionType.CopyPackage(31569)] = 99;
            pathID[SelectionType.CopyPackage(31890)] = 100; pathID[SelectionType.CopyPackage(31971)] = 101;
            pathID[SelectionType.CopyPackage(31768)] = 102; pathID[SelectionType.CopyPackage(31781)] = 103;
            pathID[SelectionType.CopyPackage(32058)] = 104; pathID[SelectionType.CopyPackage(31988)] = 105;
            pathID[SelectionType.CopyPackage(33082)] = 106; pathID[SelectionType.CopyPackage(31689)] = 107;
            // 32290 gives 108, and 31848 comes back for 109 here and for 111 and 112 on the next
            // two lines. Each of these rewrites the same key when the string repeats.
            pathID[SelectionType.CopyPackage(32290)] = 108; pathID[SelectionType.CopyPackage(31848)] = 109;
            pathID[SelectionType.CopyPackage(33195)] = 110; pathID[SelectionType.CopyPackage(31848)] = 111;
            pathID[SelectionType.CopyPackage(31848)] = 112; pathID[SelectionType.CopyPackage(31351)] = 113;
            pathID[SelectionType.CopyPackage(30859)] = 114; pathID[SelectionType.CopyPackage(31637)] = 115;
            pathID[SelectionType.CopyPackage(31915)] = 116; pathID[SelectionType.CopyPackage(31848)] = 117;
            pathID[SelectionType.CopyPackage(31755)] = 118; pathID[SelectionType.CopyPackage(32223)] = 119;
            pathID[SelectionType.CopyPackage(32079)] = 120; pathID[SelectionType.CopyPackage(32443)] = 121;
            pathID[SelectionType.CopyPackage(33547)] = 122; pathID[SelectionType.CopyPackage(31716)] = 123;
            // This is the last assignment that uses 31848, so 125 is the value its key holds when
            // the method returns, given equal strings.
            pathID[SelectionType.CopyPackage(32368)] = 124; pathID[SelectionType.CopyPackage(31848)] = 125;
            // 33660 gives 126 and 33176 gives 127. From 128 onward the only argument that repeats
            // an earlier one is the 30957 used for 140.
            pathID[SelectionType.CopyPackage(33660)] = 126; pathID[SelectionType.CopyPackage(33176)] = 127;
            pathID[SelectionType.CopyPackage(31498)] = 128; pathID[SelectionType.CopyPackage(31519)] = 129;
            pathID[SelectionType.CopyPackage(31528)] = 130; pathID[SelectionType.CopyPackage(31597)] = 131;
            pathID[SelectionType.CopyPackage(31562)] = 132; pathID[SelectionType.CopyPackage(32548)] = 133;
            pathID[SelectionType.CopyPackage(31582)] = 134; pathID[SelectionType.CopyPackage(32133)] = 135;
            pathID[SelectionType.CopyPackage(32724)] = 136; pathID[SelectionType.CopyPackage(32241)] = 137;
            pathID[SelectionType.CopyPackage(31662)] = 138; pathID[SelectionType.CopyPackage(32417)] = 139;
            // 30957 was already used for 13. If it yields the same string again, this assignment
            // moves that key from 13 to 140.
            pathID[SelectionType.CopyPackage(30957)] = 140; pathID[SelectionType.CopyPackage(32641)] = 141;
            pathID[SelectionType.CopyPackage(32090)] = 142; pathID[SelectionType.CopyPackage(32567)] = 143;
            pathID[SelectionType.CopyPackage(32484)] = 144; pathID[SelectionType.CopyPackage(32618)] = 145;
            pathID[SelectionType.CopyPackage(32697)] = 146; pathID[SelectionType.CopyPackage(32047)] = 147;
            pathID[SelectionType.CopyPackage(32438)] = 148; pathID[SelectionType.CopyPackage(31829)] = 149;
            pathID[SelectionType.CopyPackage(31800)] = 150; pathID[SelectionType.CopyPackage(32159)] = 151;
            pathID[SelectionType.CopyPackage(32394)] = 152; pathID[SelectionType.CopyPackage(32295)] = 153;
            pathID[SelectionType.CopyPackage(31942)] = 154; pathID[SelectionType.CopyPackage(32514)] = 155;
            pathID[SelectionType.CopyPackage(32469)] = 156; pathID[SelectionType.CopyPackage(32591)] = 157;
            pathID[SelectionType.CopyPackage(32011)] = 158; pathID[SelectionType.CopyPackage(32798)] = 159;
            pathID[SelectionType.CopyPackage(32743)] = 160; pathID[SelectionType.CopyPackage(32756)] = 161;
            pathID[SelectionType.CopyPackage(32822)] = 162; pathID[SelectionType.CopyPackage(32779)] = 163;
            pathID[SelectionType.CopyPackage(32811)] = 164; pathID[SelectionType.CopyPackage(32236)] = 165;
            pathID[SelectionType.CopyPackage(32835)] = 166; pathID[SelectionType.CopyPackage(32907)] = 167;
            pathID[SelectionType.CopyPackage(32852)] = 168; pathID[SelectionType.CopyPackage(32865)] = 169;
            pathID[SelectionType.CopyPackage(32888)] = 170; pathID[SelectionType.CopyPackage(32975)] = 171;
            pathID[SelectionType.CopyPackage(32920)] = 172; pathID[SelectionType.CopyPackage(32933)] = 173;
            pathID[SelectionType.CopyPackage(32956)] = 174; pathID[SelectionType.CopyPackage(32462)] = 175;
            pathID[SelectionType.CopyPackage(32988)] = 176; pathID[SelectionType.CopyPackage(33056)] = 177;
            pathID[SelectionType.CopyPackage(33001)] = 178; pathID[SelectionType.CopyPackage(33014)] = 179;
            pathID[SelectionType.CopyPackage(33069)] = 180; pathID[SelectionType.CopyPackage(33037)] = 181;
            pathID[SelectionType.CopyPackage(32680)] = 182; pathID[SelectionType.CopyPackage(32277)] = 183;
            pathID[SelectionType.CopyPackage(33150)] = 184; pathID[SelectionType.CopyPackage(33095)] = 185;
            pathID[SelectionType.CopyPackage(33108)] = 186; pathID[SelectionType.CopyPackage(33131)] = 187;
            pathID[SelectionType.CopyPackage(33163)] = 188; pathID[SelectionType.CopyPackage(32503)] = 189;
            pathID[SelectionType.CopyPackage(32373)] = 190; pathID[SelectionType.CopyPackage(33263)] = 191;
            pathID[SelectionType.CopyPackage(33208)] = 192; pathID[SelectionType.CopyPackage(33221)] = 193;
            pathID[SelectionType.CopyPackage(33287)] = 194; pathID[SelectionType.CopyPackage(33244)] = 195;
            pathID[SelectionType.CopyPackage(33276)] = 196; pathID[SelectionType.CopyPackage(32320)] = 197;
            pathID[SelectionType.CopyPackage(33300)] = 198; pathID[SelectionType.CopyPackage(33372)] = 199;
            pathID[SelectionType.CopyPackage(33317)] = 200; pathID[SelectionType.CopyPackage(33330)] = 201;
            pathID[SelectionType.CopyPackage(33353)] = 202; pathID[SelectionType.CopyPackage(33440)] = 203;
            pathID[SelectionType.CopyPackage(33385)] = 204; pathID[SelectionType.CopyPackage(33398)] = 205;
            pathID[SelectionType.CopyPackage(33421)] = 206; pathID[SelectionType.CopyPackage(32673)] = 207;
            pathID[SelectionType.CopyPackage(33453)] = 208; pathID[SelectionType.CopyPackage(33521)] = 209;
            pathID[SelectionType.CopyPackage(33466)] = 210; pathID[SelectionType.CopyPackage(33479)] = 211;
            pathID[SelectionType.CopyPackage(33534)] = 212; pathID[SelectionType.CopyPackage(33502)] = 213;
            pathID[SelectionType.CopyPackage(32535)] = 214; pathID[SelectionType.CopyPackage(32355)] = 215;
            pathID[SelectionType.CopyPackage(33615)] = 216; pathID[SelectionType.CopyPackage(33560)] = 217;
            pathID[SelectionType.CopyPackage(33573)] = 218; pathID[SelectionType.CopyPackage(33596)] = 219;
            pathID[SelectionType.CopyPackage(33628)] = 220; pathID[SelectionType.CopyPackage(32580)] = 221;
            // This is the last entry, so 222 is the highest value and the method makes 223
            // assignments in all. If the repeated arguments 31848 and 30957 produce repeated
            // strings, the table ends with 216 keys (223 minus 6 minus 1), and fewer if different
            // arguments also return equal strings.
            pathID[SelectionType.CopyPackage(33641)] = 222;
        }

        /// <summary>
        /// Builds nameDisposed the same way CopyMemory builds pathID, from the same 223
        /// argument-value pairs in the same order, so after both have run each key gives the same
        /// value in either table. The two dictionaries are distinct objects: changing one later
        /// does not change the other, and rerunning one method resets only its own table.
        /// </summary>
        private static void EditStore()
        {
            // As in CopyMemory, the field takes the empty dictionary first and the first entries
            // follow on the same line. Code that reads the field during the fill, or after a
            // CopyPackage call fails, sees a partial table, and keys match by ordinal,
            // case-sensitive equality.
            nameDisposed = new Dictionary<String, int>(); nameDisposed[SelectionType.CopyPackage(30750)] = 0; nameDisposed[SelectionType.CopyPackage(30761)] = 1;
            nameDisposed[SelectionType.CopyPackage(30774)] = 2; nameDisposed[SelectionType.CopyPackage(30791)] = 3;
            nameDisposed[SelectionType.CopyPackage(30812)] = 4; nameDisposed[SelectionType.CopyPackage(30825)] = 5;
            nameDisposed[SelectionType.CopyPackage(30840)] = 6; nameDisposed[SelectionType.CopyPackage(31614)] = 7;
            nameDisposed[SelectionType.CopyPackage(30880)] = 8; nameDisposed[SelectionType.CopyPackage(30899)] = 9;
            nameDisposed[SelectionType.CopyPackage(30920)] = 10; nameDisposed[SelectionType.CopyPackage(30937)] = 11;
            nameDisposed[SelectionType.CopyPackage(30946)] = 12; nameDisposed[SelectionType.CopyPackage(30957)] = 13;
            nameDisposed[SelectionType.CopyPackage(30970)] = 14; nameDisposed[SelectionType.CopyPackage(30983)] = 15;
            nameDisposed[SelectionType.CopyPackage(30994)] = 16; nameDisposed[SelectionType.CopyPackage(31003)] = 17;
            nameDisposed[SelectionType.CopyPackage(31010)] = 18; nameDisposed[SelectionType.CopyPackage(31017)] = 19;
            nameDisposed[SelectionType.CopyPackage(31028)] = 20; nameDisposed[SelectionType.CopyPackage(31037)] = 21;
            nameDisposed[SelectionType.CopyPackage(31046)] = 22; nameDisposed[SelectionType.CopyPackage(31053)] = 23;
            nameDisposed[SelectionType.CopyPackage(31064)] = 24; nameDisposed[SelectionType.CopyPackage(31075)] = 25;
            nameDisposed[SelectionType.CopyPackage(31084)] = 26; nameDisposed[SelectionType.CopyPackage(31095)] = 27;
            nameDisposed[SelectionType.CopyPackage(31114)] = 28; nameDisposed[SelectionType.CopyPackage(31123)] = 29;
            nameDisposed[SelectionType.CopyPackage(31134)] = 30; nameDisposed[SelectionType.CopyPackage(31149)] = 31;
            nameDisposed[SelectionType.CopyPackage(31166)] = 32; nameDisposed[SelectionType.CopyPackage(31171)] = 33;
            nameDisposed[SelectionType.CopyPackage(31174)] = 34; nameDisposed[SelectionType.CopyPackage(31177)] = 35;
            nameDisposed[SelectionType.CopyPackage(31180)] = 36; nameDisposed[SelectionType.CopyPackage(31183)] = 37;
            nameDisposed[SelectionType.CopyPackage(31186)] = 38; nameDisposed[SelectionType.CopyPackage(31189)] = 39;
            // Values 40 and 54 again come from the small arguments 166 and 163, matching pathID
            // position for position.
            nameDisposed[SelectionType.CopyPackage(166)] = 40; nameDisposed[SelectionType.CopyPackage(31192)] = 41;
            nameDisposed[SelectionType.CopyPackage(31195)] = 42; nameDisposed[SelectionType.CopyPackage(31198)] = 43;
            nameDisposed[SelectionType.CopyPackage(31201)] = 44; nameDisposed[SelectionType.CopyPackage(31204)] = 45;
            nameDisposed[SelectionType.CopyPackage(31207)] = 46; nameDisposed[SelectionType.CopyPackage(31210)] = 47;
            nameDisposed[SelectionType.CopyPackage(31213)] = 48; nameDisposed[SelectionType.CopyPackage(31216)] = 49;
            nameDisposed[SelectionType.CopyPackage(31219)] = 50; nameDisposed[SelectionType.CopyPackage(31222)] = 51;
            nameDisposed[SelectionType.CopyPackage(31225)] = 52; nameDisposed[SelectionType.CopyPackage(31228)] = 53;
            nameDisposed[SelectionType.CopyPackage(163)] = 54; nameDisposed[SelectionType.CopyPackage(31231)] = 55;
            nameDisposed[SelectionType.CopyPackage(30680)] = 56; nameDisposed[SelectionType.CopyPackage(31234)] = 57;
            nameDisposed[SelectionType.CopyPackage(31237)] = 58; nameDisposed[SelectionType.CopyPackage(31240)] = 59;
            nameDisposed[SelectionType.CopyPackage(31263)] = 60; nameDisposed[SelectionType.CopyPackage(31282)] = 61;
            nameDisposed[SelectionType.CopyPackage(31307)] = 62; nameDisposed[SelectionType.CopyPackage(31330)] = 63;
            nameDisposed[SelectionType.CopyPackage(32036)] = 64; nameDisposed[SelectionType.CopyPackage(31370)] = 65;
            // 30689 gives 67 here as it does in pathID. Each pair in this method lines up with the
            // pair at the same position in CopyMemory.
            nameDisposed[SelectionType.CopyPackage(31373)] = 66; nameDisposed[SelectionType.CopyPackage(30689)] = 67;
            nameDisposed[SelectionType.CopyPackage(31376)] = 68; nameDisposed[SelectionType.CopyPackage(31379)] = 69;
            nameDisposed[SelectionType.CopyPackage(31382)] = 70; nameDisposed[SelectionType.CopyPackage(31385)] = 71;
            nameDisposed[SelectionType.CopyPackage(30698)] = 72; nameDisposed[SelectionType.CopyPackage(31388)] = 73;
            nameDisposed[SelectionType.CopyPackage(31391)] = 74; nameDisposed[SelectionType.CopyPackage(31394)] = 75;
            nameDisposed[SelectionType.CopyPackage(30686)] = 76; nameDisposed[SelectionType.CopyPackage(30683)] = 77;
            nameDisposed[SelectionType.CopyPackage(31397)] = 78; nameDisposed[SelectionType.CopyPackage(31400)] = 79;
            nameDisposed[SelectionType.CopyPackage(31403)] = 80; nameDisposed[SelectionType.CopyPackage(31406)] = 81;
            nameDisposed[SelectionType.CopyPackage(31409)] = 82; nameDisposed[SelectionType.CopyPackage(31412)] = 83;
            nameDisposed[SelectionType.CopyPackage(31415)] = 84; nameDisposed[SelectionType.CopyPackage(31418)] = 85;
            nameDisposed[SelectionType.CopyPackage(30692)] = 86; nameDisposed[SelectionType.CopyPackage(31421)] = 87;
            nameDisposed[SelectionType.CopyPackage(31424)] = 88; nameDisposed[SelectionType.CopyPackage(30695)] = 89;
            nameDisposed[SelectionType.CopyPackage(31427)] = 90; nameDisposed[SelectionType.CopyPackage(31430)] = 91;
            nameDisposed[SelectionType.CopyPackage(31449)] = 92; nameDisposed[SelectionType.CopyPackage(31456)] = 93;
            // The same overwrite sequence as in pathID applies to 31848: values 95, 97, 109, 111,
            // 112, 117 and 125 are written in that order, leaving 125 if the strings are equal.
            nameDisposed[SelectionType.CopyPackage(31477)] = 94; nameDisposed[SelectionType.CopyPackage(31848)] = 95;
            nameDisposed[SelectionType.CopyPackage(37822)] = 96; nameDisposed[SelectionType.CopyPackage(31848)] = 97;
            nameDisposed[SelectionType.CopyPackage(31861)] = 98; nameDisposed[SelectionType.CopyPackage(31569)] = 99;
            nameDisposed[SelectionType.CopyPackage(31890)] = 100; nameDisposed[SelectionType.CopyPackage(31971)] = 101;
            nameDisposed[SelectionType.CopyPackage(31768)] = 102; nameDisposed[SelectionType.CopyPackage(31781)] = 103;
            nameDisposed[SelectionType.CopyPackage(32058)] = 104; nameDisposed[SelectionType.CopyPackage(31988)] = 105;
            nameDisposed[SelectionType.CopyPackage(33082)] = 106; nameDisposed[SelectionType.CopyPackage(31689)] = 107;
            nameDisposed[SelectionType.CopyPackage(32290)] = 108; nameDisposed[SelectionType.CopyPackage(31848)] = 109;
            nameDisposed[SelectionType.CopyPackage(33195)] = 110; nameDisposed[SelectionType.CopyPackage(31848)] = 111;
            nameDisposed[SelectionType.CopyPackage(31848)] = 112; nameDisposed[SelectionType.CopyPackage(31351)] = 113;
            nameDisposed[SelectionType.CopyPackage(30859)] = 114; nameDisposed[SelectionType.CopyPackage(31637)] = 115;
            nameDisposed[SelectionType.CopyPackage(31915)] = 116; nameDisposed[SelectionType.CopyPackage(31848)] = 117;
            nameDisposed[SelectionType.CopyPackage(31755)] = 118; nameDisposed[SelectionType.CopyPackage(32223)] = 119;
            nameDisposed[SelectionType.CopyPackage(32079)] = 120; nameDisposed[SelectionType.CopyPackage(32443)] = 121;
            nameDisposed[SelectionType.CopyPackage(33547)] = 122; nameDisposed[SelectionType.CopyPackage(31716)] = 123;
            nameDisposed[SelectionType.CopyPackage(32368)] = 124; nameDisposed[SelectionType.CopyPackage(31848)] = 125;
            nameDisposed[SelectionType.CopyPackage(33660)] = 126; nameDisposed[SelectionType.CopyPackage(33176)] = 127;
            nameDisposed[SelectionType.CopyPackage(31498)] = 128; nameDisposed[SelectionType.CopyPackage(31519)] = 129;
            nameDisposed[SelectionType.CopyPackage(31528)] = 130; nameDisposed[SelectionType.CopyPackage(31597)] = 131;
            nameDisposed[SelectionType.CopyPackage(31562)] = 132; nameDisposed[SelectionType.CopyPackage(32548)] = 133;
            nameDisposed[SelectionType.CopyPackage(31582)] = 134; nameDisposed[SelectionType.CopyPackage(32133)] = 135;
            nameDisposed[SelectionType.CopyPackage(32724)] = 136; nameDisposed[SelectionType.CopyPackage(32241)] = 137;
            nameDisposed[SelectionType.CopyPackage(31662)] = 138; nameDisposed[SelectionType.CopyPackage(32417)] = 139;
            // 30957 repeats here, as in pathID, so its key ends at 140 rather than 13 when both
            // calls return the same string.
            nameDisposed[SelectionType.CopyPackage(30957)] = 140; nameDisposed[SelectionType.CopyPackage(32641)] = 141;
            nameDisposed[SelectionType.CopyPackage(32090)] = 142; nameDisposed[SelectionType.CopyPackage(32567)] = 143;
            nameDisposed[SelectionType.CopyPackage(32484)] = 144; nameDisposed[SelectionType.CopyPackage(32618)] = 145;
            nameDisposed[SelectionType.CopyPackage(32697)] = 146; nameDisposed[SelectionType.CopyPackage(32047)] = 147;
            nameDisposed[SelectionType.CopyPackage(32438)] = 148; nameDisposed[SelectionType.CopyPackage(31829)] = 149;
            nameDisposed[SelectionType.CopyPackage(31800)] = 150; nameDisposed[SelectionType.CopyPackage(32159)] = 151;
            nameDisposed[SelectionType.CopyPackage(32394)] = 152; nameDisposed[SelectionType.CopyPackage(32295)] = 153;
            nameDisposed[SelectionType.CopyPackage(31942)] = 154; nameDisposed[SelectionType.CopyPackage(32514)] = 155;
            nameDisposed[SelectionType.CopyPackage(32469)] = 156; nameDisposed[SelectionType.CopyPackage(32591)] = 157;
            nameDisposed[SelectionType.CopyPackage(32011)] = 158; nameDisposed[SelectionType.CopyPackage(32798)] = 159;
            nameDisposed[SelectionType.CopyPackage(32743)] = 160; nameDisposed[SelectionType.CopyPackage(32756)] = 161;
            nameDisposed[SelectionType.CopyPackage(32822)] = 162; nameDisposed[SelectionType.CopyPackage(32779)] = 163;
            nameDisposed[SelectionType.CopyPackage(32811)] = 164; nameDisposed[SelectionType.CopyPackage(32236)] = 165;
            nameDisposed[SelectionType.CopyPackage(32835)] = 166; nameDisposed[SelectionType.CopyPackage(32907)] = 167;
            nameDisposed[SelectionType.CopyPackage(32852)] = 168; nameDisposed[SelectionType.CopyPackage(32865)] = 169;
            nameDisposed[SelectionType.CopyPackage(32888)] = 170; nameDisposed[SelectionType.CopyPackage(32975)] = 171;
            nameDisposed[SelectionType.CopyPackage(32920)] = 172; nameDisposed[SelectionType.CopyPackage(32933)] = 173;
            nameDisposed[SelectionType.CopyPackage(32956)] = 174; nameDisposed[SelectionType.CopyPackage(32462)] = 175;
            nameDisposed[SelectionType.CopyPackage(32988)] = 176; nameDisposed[SelectionType.CopyPackage(33056)] = 177;
            nameDisposed[SelectionType.CopyPackage(33001)] = 178; nameDisposed[SelectionType.CopyPackage(33014)] = 179;
            nameDisposed[SelectionType.CopyPackage(33069)] = 180; nameDisposed[SelectionType.CopyPackage(33037)] = 181;
            nameDisposed[SelectionType.CopyPackage(32680)] = 182; nameDisposed[SelectionType.CopyPackage(32277)] = 183;
            nameDisposed[SelectionType.CopyPackage(33150)] = 184; nameDisposed[SelectionType.CopyPackage(33095)] = 185;
            nameDisposed[SelectionType.CopyPackage(33108)] = 186; nameDisposed[SelectionType.CopyPackage(33131)] = 187;
            nameDisposed[SelectionType.CopyPackage(33163)] = 188; nameDisposed[SelectionType.CopyPackage(32503)] = 189;
            nameDisposed[SelectionType.CopyPackage(32373)] = 190; nameDisposed[SelectionType.CopyPackage(33263)] = 191;
            nameDisposed[SelectionType.CopyPackage(33208)] = 192; nameDisposed[SelectionType.CopyPackage(33221)] = 193;
            nameDisposed[SelectionType.CopyPackage(33287)] = 194; nameDisposed[SelectionType.CopyPackage(33244)] = 195;
            nameDisposed[SelectionType.CopyPackage(33276)] = 196; nameDisposed[SelectionType.CopyPackage(32320)] = 197;
            nameDisposed[SelectionType.CopyPackage(33300)] = 198; nameDisposed[SelectionType.CopyPackage(33372)] = 199;
            nameDisposed[SelectionType.CopyPackage(33317)] = 200; nameDisposed[SelectionType.CopyPackage(33330)] = 201;
            nameDisposed[SelectionType.CopyPackage(33353)] = 202; nameDisposed[SelectionType.CopyPackage(33440)] = 203;
            nameDisposed[SelectionType.CopyPackage(33385)] = 204; nameDisposed[SelectionType.CopyPackage(33398)] = 205;
            nameDisposed[SelectionType.CopyPackage(33421)] = 206; nameDisposed[SelectionType.CopyPackage(32673)] = 207;
            nameDisposed[SelectionType.CopyPackage(33453)] = 208; nameDisposed[SelectionType.CopyPackage(33521)] = 209;
            nameDisposed[SelectionType.CopyPackage(33466)] = 210; nameDisposed[SelectionType.CopyPackage(33479)] = 211;
            nameDisposed[SelectionType.CopyPackage(33534)] = 212; nameDisposed[SelectionType.CopyPackage(33502)] = 213;
            nameDisposed[SelectionType.CopyPackage(32535)] = 214; nameDisposed[SelectionType.CopyPackage(32355)] = 215;
            nameDisposed[SelectionType.CopyPackage(33615)] = 216; nameDisposed[SelectionType.CopyPackage(33560)] = 217;
            nameDisposed[SelectionType.CopyPackage(33573)] = 218; nameDisposed[SelectionType.CopyPackage(33596)] = 219;
            nameDisposed[SelectionType.CopyPackage(33628)] = 220; nameDisposed[SelectionType.CopyPackage(32580)] = 221;
            // This is the last of the 223 assignments. Editing the list here without the same edit
            // in CopyMemory makes the two tables map keys to different values.
            nameDisposed[SelectionType.CopyPackage(33641)] = 222;
        }
    }
}
