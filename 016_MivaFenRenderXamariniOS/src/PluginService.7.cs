/*
 * Builds a static table from strings to small integers: each string comes from
 * DiskCollection.ToggleOptions for a fixed numeric argument, and each is paired with the next
 * integer in a run from 0 to 222. UncheckCondition is the only method here; it replaces the shared
 * currentVersion field with a fresh Dictionary<string, int> and fills it by indexer assignment, so
 * a key's final value is the position of its last assignment. Code elsewhere in the partial class
 * that reads currentVersion sees this table only after UncheckCondition has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    partial class PluginService : DirectoryResolver
    {
        /// <summary>
        /// Static, with no parameters and no return value; it works only through the currentVersion
        /// field, which must therefore be static on PluginService or its base DirectoryResolver.
        /// Each call discards whatever table the field held before, so calling it again rebuilds
        /// the same pairs from scratch rather than adding to them. The 223 assignments run in a
        /// fixed order, and that order carries meaning: where two assignments produce the same key,
        /// the later one decides the value that remains.
        /// </summary>
        static void UncheckCondition()
        {
            // A new instance is created instead of clearing the old one, so any code still holding
            // a reference to the previous dictionary keeps its old contents, while readers of the
            // field see only the new table. The dictionary uses the default string comparer, so
            // keys are matched case-sensitively and by ordinal value.
            currentVersion = new Dictionary<string, int>();

            // The indexer setter is used instead of Add, so a key that is already present is
            // overwritten without an exception. Add would throw ArgumentException on the first
            // repeat. A null key from ToggleOptions would still make the setter throw
            // ArgumentNullException.
            currentVersion[DiskCollection.ToggleOptions(30750)] = 0;

            currentVersion[DiskCollection.ToggleOptions(30761)] = 1;

            currentVersion[DiskCollection.ToggleOptions(30774)] = 2;

            currentVersion[DiskCollection.ToggleOptions(30791)] = 3;

            currentVersion[DiskCollection.ToggleOptions(30812)] = 4;

            currentVersion[DiskCollection.ToggleOptions(30825)] = 5;

            currentVersion[DiskCollection.ToggleOptions(30840)] = 6;

            currentVersion[DiskCollection.ToggleOptions(31614)] = 7;

            currentVersion[DiskCollection.ToggleOptions(30880)] = 8;

            currentVersion[DiskCollection.ToggleOptions(30899)] = 9;

            currentVersion[DiskCollection.ToggleOptions(30920)] = 10;

            currentVersion[DiskCollection.ToggleOptions(30937)] = 11;

            currentVersion[DiskCollection.ToggleOptions(30946)] = 12;

            // This key gets 13 for now, but the argument 30957 is passed again further down with
            // value 140. If ToggleOptions returns the same string for the same argument, the later
            // write replaces this one, and lookups of that key yield 140.
            currentVersion[DiskCollection.ToggleOptions(30957)] = 13;

            currentVersion[DiskCollection.ToggleOptions(30970)] = 14;

            currentVersion[DiskCollection.ToggleOptions(30983)] = 15;

            currentVersion[DiskCollection.ToggleOptions(30994)] = 16;

            currentVersion[DiskCollection.ToggleOptions(31003)] = 17;

            currentVersion[DiskCollection.ToggleOptions(31010)] = 18;

            currentVersion[DiskCollection.ToggleOptions(31017)] = 19;

            currentVersion[DiskCollection.ToggleOptions(31028)] = 20;

            currentVersion[DiskCollection.ToggleOptions(31037)] = 21;

            currentVersion[DiskCollection.ToggleOptions(31046)] = 22;

            currentVersion[DiskCollection.ToggleOptions(31053)] = 23;

            currentVersion[DiskCollection.ToggleOptions(31064)] = 24;

            currentVersion[DiskCollection.ToggleOptions(31075)] = 25;

            currentVersion[DiskCollection.ToggleOptions(31084)] = 26;

            currentVersion[DiskCollection.ToggleOptions(31095)] = 27;

            currentVersion[DiskCollection.ToggleOptions(31114)] = 28;

            currentVersion[DiskCollection.ToggleOptions(31123)] = 29;

            currentVersion[DiskCollection.ToggleOptions(31134)] = 30;

            currentVersion[DiskCollection.ToggleOptions(31149)] = 31;

            currentVersion[DiskCollection.ToggleOptions(31166)] = 32;

            currentVersion[DiskCollection.ToggleOptions(31171)] = 33;

            currentVersion[DiskCollection.ToggleOptions(31174)] = 34;

            currentVersion[DiskCollection.ToggleOptions(31177)] = 35;

            currentVersion[DiskCollection.ToggleOptions(31180)] = 36;

            currentVersion[DiskCollection.ToggleOptions(31183)] = 37;

            currentVersion[DiskCollection.ToggleOptions(31186)] = 38;

            currentVersion[DiskCollection.ToggleOptions(31189)] = 39;

            // A few arguments, such as 166 here and 163 below, are far smaller than the
            // surrounding values in the 30000 range. They are handled exactly like the rest: the
            // string returned becomes a key, with no special treatment of the argument's size.
            currentVersion[DiskCollection.ToggleOptions(166)] = 40;

            currentVersion[DiskCollection.ToggleOptions(31192)] = 41;

            currentVersion[DiskCollection.ToggleOptions(31195)] = 42;

            currentVersion[DiskCollection.ToggleOptions(31198)] = 43;

            currentVersion[DiskCollection.ToggleOptions(31201)] = 44;

            currentVersion[DiskCollection.ToggleOptions(31204)] = 45;

            currentVersion[DiskCollection.ToggleOptions(31207)] = 46;

            currentVersion[DiskCollection.ToggleOptions(31210)] = 47;

            currentVersion[DiskCollection.ToggleOptions(31213)] = 48;

            currentVersion[DiskCollection.ToggleOptions(31216)] = 49;

            currentVersion[DiskCollection.ToggleOptions(31219)] = 50;

            currentVersion[DiskCollection.ToggleOptions(31222)] = 51;

            currentVersion[DiskCollection.ToggleOptions(31225)] = 52;

            currentVersion[DiskCollection.ToggleOptions(31228)] = 53;

            // Each value is one more than the previous, so the value equals the zero-based count
            // of assignments made before this line; 54 here means 54 assignments came earlier.
            currentVersion[DiskCollection.ToggleOptions(163)] = 54;

            currentVersion[DiskCollection.ToggleOptions(31231)] = 55;

            currentVersion[DiskCollection.ToggleOptions(30680)] = 56;

            currentVersion[DiskCollection.ToggleOptions(31234)] = 57;

            currentVersion[DiskCollection.ToggleOptions(31237)] = 58;

            currentVersion[DiskCollection.ToggleOptions(31240)] = 59;

            currentVersion[DiskCollection.ToggleOptions(31263)] = 60;

            currentVersion[DiskCollection.ToggleOptions(31282)] = 61;

            currentVersion[DiskCollection.ToggleOptions(31307)] = 62;

            currentVersion[DiskCollection.ToggleOptions(31330)] = 63;

            currentVersion[DiskCollection.ToggleOptions(32036)] = 64;

            currentVersion[DiskCollection.ToggleOptions(31370)] = 65;

            currentVersion[DiskCollection.ToggleOptions(31373)] = 66;

            currentVersion[DiskCollection.ToggleOptions(30689)] = 67;

            currentVersion[DiskCollection.ToggleOptions(31376)] = 68;

            currentVersion[DiskCollection.ToggleOptions(31379)] = 69;

            currentVersion[DiskCollection.ToggleOptions(31382)] = 70;

            currentVersion[DiskCollection.ToggleOptions(31385)] = 71;

            currentVersion[DiskCollection.ToggleOptions(30698)] = 72;

            currentVersion[DiskCollection.ToggleOptions(31388)] = 73;

            currentVersion[DiskCollection.ToggleOptions(31391)] = 74;

            currentVersion[DiskCollection.ToggleOptions(31394)] = 75;

            currentVersion[DiskCollection.ToggleOptions(30686)] = 76;

            currentVersion[DiskCollection.ToggleOptions(30683)] = 77;

            currentVersion[DiskCollection.ToggleOptions(31397)] = 78;

            currentVersion[DiskCollection.ToggleOptions(31400)] = 79;

            currentVersion[DiskCollection.ToggleOptions(31403)] = 80;

            currentVersion[DiskCollection.ToggleOptions(31406)] = 81;

            currentVersion[DiskCollection.ToggleOptions(31409)] = 82;

            currentVersion[DiskCollection.ToggleOptions(31412)] = 83;

            currentVersion[DiskCollection.ToggleOptions(31415)] = 84;

            currentVersion[DiskCollection.ToggleOptions(31418)] = 85;

            currentVersion[DiskCollection.ToggleOptions(30692)] = 86;

            currentVersion[DiskCollection.ToggleOptions(31421)] = 87;

            currentVersion[DiskCollection.ToggleOptions(31424)] = 88;

            currentVersion[DiskCollection.ToggleOptions(30695)] = 89;

            currentVersion[DiskCollection.ToggleOptions(31427)] = 90;

            currentVersion[DiskCollection.ToggleOptions(31430)] = 91;

            currentVersion[DiskCollection.ToggleOptions(31449)] = 92;

            currentVersion[DiskCollection.ToggleOptions(31456)] = 93;

            currentVersion[DiskCollection.ToggleOptions(31477)] = 94;

            // The argument 31848 first appears here with value 95 and is passed six more times,
            // with values 97, 109, 111, 112, 117 and 125. For equal results from ToggleOptions,
            // each later write replaces the earlier one. The sequence is 95, then 97, then 109,
            // and so on, ending at 125.
            currentVersion[DiskCollection.ToggleOptions(31848)] = 95;

            currentVersion[DiskCollection.ToggleOptions(37822)] = 96;

            // This replaces the 95 set two lines above if ToggleOptions gives the same string for
            // 31848 again. Value 96 belongs to a different key, so the run of values keeps no gap,
            // even though the table may end up holding fewer keys than assignments.
            currentVersion[DiskCollection.ToggleOptions(31848)] = 97;

            currentVersion[DiskCollection.ToggleOptions(31861)] = 98;

            currentVersion[DiskCollection.ToggleOptions(31569)] = 99;

            currentVersion[DiskCollection.ToggleOptions(31890)] = 100;

            currentVersion[DiskCollection.ToggleOptions(31971)] = 101;

            currentVersion[DiskCollection.ToggleOptions(31768)] = 102;

            currentVersion[DiskCollection.ToggleOptions(31781)] = 103;

            currentVersion[DiskCollection.ToggleOptions(32058)] = 104;

            currentVersion[DiskCollection.ToggleOptions(31988)] = 105;

            currentVersion[DiskCollection.ToggleOptions(33082)] = 106;

            currentVersion[DiskCollection.ToggleOptions(31689)] = 107;

            currentVersion[DiskCollection.ToggleOptions(32290)] = 108;

            // This is the third write for argument 31848. Values 109, 111 and 112 land on that key
            // within a few lines, so only the last one that actually runs matters for lookups.
            currentVersion[DiskCollection.ToggleOptions(31848)] = 109;

            currentVersion[DiskCollection.ToggleOptions(33195)] = 110;

            currentVersion[DiskCollection.ToggleOptions(31848)] = 111;

            currentVersion[DiskCollection.ToggleOptions(31848)] = 112;

            currentVersion[DiskCollection.ToggleOptions(31351)] = 113;

            currentVersion[DiskCollection.ToggleOptions(30859)] = 114;

            currentVersion[DiskCollection.ToggleOptions(31637)] = 115;

            currentVersion[DiskCollection.ToggleOptions(31915)] = 116;

            currentVersion[DiskCollection.ToggleOptions(31848)] = 117;

            currentVersion[DiskCollection.ToggleOptions(31755)] = 118;

            currentVersion[DiskCollection.ToggleOptions(32223)] = 119;

            currentVersion[DiskCollection.ToggleOptions(32079)] = 120;

            currentVersion[DiskCollection.ToggleOptions(32443)] = 121;

            currentVersion[DiskCollection.ToggleOptions(33547)] = 122;

            currentVersion[DiskCollection.ToggleOptions(31716)] = 123;

            currentVersion[DiskCollection.ToggleOptions(32368)] = 124;

            // This is the last write for argument 31848. With deterministic keys, the entry
            // finishes with value 125, and 95, 97, 109, 111, 112 and 117 are never visible to
            // later lookups.
            currentVersion[DiskCollection.ToggleOptions(31848)] = 125;

            currentVersion[DiskCollection.ToggleOptions(33660)] = 126;

            currentVersion[DiskCollection.ToggleOptions(33176)] = 127;

            currentVersion[DiskCollection.ToggleOptions(31498)] = 128;

            currentVersion[DiskCollection.ToggleOptions(31519)] = 129;

            currentVersion[DiskCollection.ToggleOptions(31528)] = 130;

            currentVersion[DiskCollection.ToggleOptions(31597)] = 131;

            currentVersion[DiskCollection.ToggleOptions(31562)] = 132;

            currentVersion[DiskCollection.ToggleOptions(32548)] = 133;

            currentVersion[DiskCollection.ToggleOptions(31582)] = 134;

            currentVersion[DiskCollection.ToggleOptions(32133)] = 135;

            currentVersion[DiskCollection.ToggleOptions(32724)] = 136;

            currentVersion[DiskCollection.ToggleOptions(32241)] = 137;

            currentVersion[DiskCollection.ToggleOptions(31662)] = 138;

            currentVersion[DiskCollection.ToggleOptions(32417)] = 139;

            // The second use of argument 30957. The value 140 replaces the 13 set near the top if
            // both calls yield the same string, so that key reads as 140 once the method returns.
            currentVersion[DiskCollection.ToggleOptions(30957)] = 140;

            currentVersion[DiskCollection.ToggleOptions(32641)] = 141;

            currentVersion[DiskCollection.ToggleOptions(32090)] = 142;

            currentVersion[DiskCollection.ToggleOptions(32567)] = 143;

            currentVersion[DiskCollection.ToggleOptions(32484)] = 144;

            currentVersion[DiskCollection.ToggleOptions(32618)] = 145;

            currentVersion[DiskCollection.ToggleOptions(32697)] = 146;

            currentVersion[DiskCollection.ToggleOptions(32047)] = 147;

            currentVersion[DiskCollection.ToggleOptions(32438)] = 148;

            currentVersion[DiskCollection.ToggleOptions(31829)] = 149;

            currentVersion[DiskCollection.ToggleOptions(31800)] = 150;

            currentVersion[DiskCollection.ToggleOptions(32159)] = 151;

            currentVersion[DiskCollection.ToggleOptions(32394)] = 152;

            currentVersion[DiskCollection.ToggleOptions(32295)] = 153;

            currentVersion[DiskCollection.ToggleOptions(31942)] = 154;

            currentVersion[DiskCollection.ToggleOptions(32514)] = 155;

            currentVersion[DiskCollection.ToggleOptions(32469)] = 156;

            currentVersion[DiskCollection.ToggleOptions(32591)] = 157;

            currentVersion[DiskCollection.ToggleOptions(32011)] = 158;

            currentVersion[DiskCollection.ToggleOptions(32798)] = 159;

            currentVersion[DiskCollection.ToggleOptions(32743)] = 160;

            currentVersion[DiskCollection.ToggleOptions(32756)] = 161;

            currentVersion[DiskCollection.ToggleOptions(32822)] = 162;

            currentVersion[DiskCollection.ToggleOptions(32779)] = 163;

            // Arguments in this stretch are not in ascending order; for example, 32811 comes after
            // 32779 and before 32236. Only the pairing of argument with value matters, because
            // dictionary lookup ignores insertion order.
            currentVersion[DiskCollection.ToggleOptions(32811)] = 164;

            currentVersion[DiskCollection.ToggleOptions(32236)] = 165;

            currentVersion[DiskCollection.ToggleOptions(32835)] = 166;

            currentVersion[DiskCollection.ToggleOptions(32907)] = 167;

            currentVersion[DiskCollection.ToggleOptions(32852)] = 168;

            currentVersion[DiskCollection.ToggleOptions(32865)] = 169;

            currentVersion[DiskCollection.ToggleOptions(32888)] = 170;

            currentVersion[DiskCollection.ToggleOptions(32975)] = 171;

            currentVersion[DiskCollection.ToggleOptions(32920)] = 172;

            currentVersion[DiskCollection.ToggleOptions(32933)] = 173;

            currentVersion[DiskCollection.ToggleOptions(32956)] = 174;

            currentVersion[DiskCollection.ToggleOptions(32462)] = 175;

            currentVersion[DiskCollection.ToggleOptions(32988)] = 176;

            currentVersion[DiskCollection.ToggleOptions(33056)] = 177;

            currentVersion[DiskCollection.ToggleOptions(33001)] = 178;

            currentVersion[DiskCollection.ToggleOptions(33014)] = 179;

            currentVersion[DiskCollection.ToggleOptions(33069)] = 180;

            currentVersion[DiskCollection.ToggleOptions(33037)] = 181;

            currentVersion[DiskCollection.ToggleOptions(32680)] = 182;

            currentVersion[DiskCollection.ToggleOptions(32277)] = 183;

            currentVersion[DiskCollection.ToggleOptions(33150)] = 184;

            currentVersion[DiskCollection.ToggleOptions(33095)] = 185;

            currentVersion[DiskCollection.ToggleOptions(33108)] = 186;

            currentVersion[DiskCollection.ToggleOptions(33131)] = 187;

            currentVersion[DiskCollection.ToggleOptions(33163)] = 188;

            currentVersion[DiskCollection.ToggleOptions(32503)] = 189;

            currentVersion[DiskCollection.ToggleOptions(32373)] = 190;

            currentVersion[DiskCollection.ToggleOptions(33263)] = 191;

            currentVersion[DiskCollection.ToggleOptions(33208)] = 192;

            currentVersion[DiskCollection.ToggleOptions(33221)] = 193;

            // Values keep rising by one per assignment regardless of the argument, so moving or
            // removing any line shifts nothing else, but inserting a line between existing ones
            // would need every later value renumbered to keep the run unbroken.
            currentVersion[DiskCollection.ToggleOptions(33287)] = 194;

            currentVersion[DiskCollection.ToggleOptions(33244)] = 195;

            currentVersion[DiskCollection.ToggleOptions(33276)] = 196;

            currentVersion[DiskCollection.ToggleOptions(32320)] = 197;

            currentVersion[DiskCollection.ToggleOptions(33300)] = 198;

            currentVersion[DiskCollection.ToggleOptions(33372)] = 199;

            currentVersion[DiskCollection.ToggleOptions(33317)] = 200;

            currentVersion[DiskCollection.ToggleOptions(33330)] = 201;

            currentVersion[DiskCollection.ToggleOptions(33353)] = 202;

            currentVersion[DiskCollection.ToggleOptions(33440)] = 203;

            currentVersion[DiskCollection.ToggleOptions(33385)] = 204;

            currentVersion[DiskCollection.ToggleOptions(33398)] = 205;

            currentVersion[DiskCollection.ToggleOptions(33421)] = 206;

            currentVersion[DiskCollection.ToggleOptions(32673)] = 207;

            currentVersion[DiskCollection.ToggleOptions(33453)] = 208;

            currentVersion[DiskCollection.ToggleOptions(33521)] = 209;

            currentVersion[DiskCollection.ToggleOptions(33466)] = 210;

            currentVersion[DiskCollection.ToggleOptions(33479)] = 211;

            currentVersion[DiskCollection.ToggleOptions(33534)] = 212;

            currentVersion[DiskCollection.ToggleOptions(33502)] = 213;

            currentVersion[DiskCollection.ToggleOptions(32535)] = 214;

            currentVersion[DiskCollection.ToggleOptions(32355)] = 215;

            currentVersion[DiskCollection.ToggleOptions(33615)] = 216;

            currentVersion[DiskCollection.ToggleOptions(33560)] = 217;

            currentVersion[DiskCollection.ToggleOptions(33573)] = 218;

            currentVersion[DiskCollection.ToggleOptions(33596)] = 219;

            currentVersion[DiskCollection.ToggleOptions(33628)] = 220;

            currentVersion[DiskCollection.ToggleOptions(32580)] = 221;

            // This is the final assignment, giving value 222 and completing 223 writes in total.
            // Because of the repeated arguments, the dictionary can hold fewer entries than that,
            // while its highest stored value is still 222. After this line the method returns, and
            // currentVersion holds the completed table.
            currentVersion[DiskCollection.ToggleOptions(33641)] = 222;

        }
    }
}
