/*
 * Builds two string-to-integer lookup tables for DatabaseType and exposes an array of
 * OtfEncodingRecordTable through an overridden property. IncreaseComponent and QuoteDeployment
 * each create a new Dictionary<string, int> and fill it by passing a fixed sequence of integers to
 * DialogSet.HideCondition. Each returned string is stored with its zero-based position in that
 * sequence, from 0 through 222. Both methods use the same sequence of arguments, so if
 * HideCondition returns the same string for the same argument, handlerToken and captionAvailable
 * end up holding identical pairs. Each call replaces its table outright, and neither method reads
 * the other's field, so they can run in either order. LoadConfig returns the addressLength field
 * with no extra work.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DatabaseType : ProjectEventArgs
    {
        /// <summary>
        /// Builds handlerToken from scratch. Each statement calls DialogSet.HideCondition with a
        /// fixed integer and stores the returned string as a key. The key's value is that
        /// statement's zero-based position in the sequence, so a lookup answers where in this list
        /// the string was last written. With 223 statements, the values run from 0 to 222. The
        /// method is private static, so only DatabaseType's own code can call it, and that code may
        /// sit in any of the partial declarations.
        /// </summary>
        private static void IncreaseComponent()
        {
            // A new dictionary is assigned instead of the old one being cleared, so a second call
            // drops every earlier entry. Code that kept a reference to the previous dictionary
            // still sees the previous pairs. No comparer is passed, so string keys are matched
            // with the default ordinal, case-sensitive equality.
            handlerToken = new Dictionary<string, int>();
            // The stored value is the position, not the argument: HideCondition(30788) maps to 0
            // and the next statement maps HideCondition(30799) to 1. A caller using TryGetValue
            // gets that position back. A string never produced here has no entry, and reading it
            // through the dictionary indexer throws KeyNotFoundException.
            handlerToken[DialogSet.HideCondition(30788)] = 0;
            handlerToken[DialogSet.HideCondition(30799)] = 1;
            handlerToken[DialogSet.HideCondition(30812)] = 2;
            handlerToken[DialogSet.HideCondition(30829)] = 3;
            handlerToken[DialogSet.HideCondition(30850)] = 4;
            handlerToken[DialogSet.HideCondition(30863)] = 5;
            handlerToken[DialogSet.HideCondition(30878)] = 6;
            handlerToken[DialogSet.HideCondition(31673)] = 7;
            handlerToken[DialogSet.HideCondition(30918)] = 8;
            handlerToken[DialogSet.HideCondition(30937)] = 9;
            handlerToken[DialogSet.HideCondition(30958)] = 10;
            handlerToken[DialogSet.HideCondition(30975)] = 11;
            handlerToken[DialogSet.HideCondition(30984)] = 12;
            handlerToken[DialogSet.HideCondition(30995)] = 13;
            handlerToken[DialogSet.HideCondition(31008)] = 14;
            handlerToken[DialogSet.HideCondition(31021)] = 15;
            handlerToken[DialogSet.HideCondition(31032)] = 16;
            handlerToken[DialogSet.HideCondition(31041)] = 17;
            handlerToken[DialogSet.HideCondition(31048)] = 18;
            handlerToken[DialogSet.HideCondition(31055)] = 19;
            handlerToken[DialogSet.HideCondition(31066)] = 20;
            handlerToken[DialogSet.HideCondition(31075)] = 21;
            handlerToken[DialogSet.HideCondition(31084)] = 22;
            handlerToken[DialogSet.HideCondition(31091)] = 23;
            handlerToken[DialogSet.HideCondition(31102)] = 24;
            handlerToken[DialogSet.HideCondition(31113)] = 25;
            handlerToken[DialogSet.HideCondition(31122)] = 26;
            handlerToken[DialogSet.HideCondition(31133)] = 27;
            handlerToken[DialogSet.HideCondition(31152)] = 28;
            handlerToken[DialogSet.HideCondition(31161)] = 29;
            handlerToken[DialogSet.HideCondition(31172)] = 30;
            handlerToken[DialogSet.HideCondition(31187)] = 31;
            handlerToken[DialogSet.HideCondition(31204)] = 32;
            handlerToken[DialogSet.HideCondition(31209)] = 33;
            handlerToken[DialogSet.HideCondition(31212)] = 34;
            handlerToken[DialogSet.HideCondition(31215)] = 35;
            handlerToken[DialogSet.HideCondition(31218)] = 36;
            handlerToken[DialogSet.HideCondition(31221)] = 37;
            handlerToken[DialogSet.HideCondition(31224)] = 38;
            handlerToken[DialogSet.HideCondition(31227)] = 39;
            // The arguments are not sorted. The 166 here and the 163 further down sit among much
            // larger numbers, so the value 40 comes only from this statement's place in the list
            // and not from the size of its argument.
            handlerToken[DialogSet.HideCondition(166)] = 40;
            handlerToken[DialogSet.HideCondition(31230)] = 41;
            handlerToken[DialogSet.HideCondition(31233)] = 42;
            handlerToken[DialogSet.HideCondition(31236)] = 43;
            handlerToken[DialogSet.HideCondition(31239)] = 44;
            handlerToken[DialogSet.HideCondition(31242)] = 45;
            handlerToken[DialogSet.HideCondition(31245)] = 46;
            handlerToken[DialogSet.HideCondition(31248)] = 47;
            handlerToken[DialogSet.HideCondition(31251)] = 48;
            handlerToken[DialogSet.HideCondition(31254)] = 49;
            handlerToken[DialogSet.HideCondition(31257)] = 50;
            handlerToken[DialogSet.HideCondition(31260)] = 51;
            handlerToken[DialogSet.HideCondition(31263)] = 52;
            handlerToken[DialogSet.HideCondition(31266)] = 53;
            handlerToken[DialogSet.HideCondition(163)] = 54;
            handlerToken[DialogSet.HideCondition(31269)] = 55;
            handlerToken[DialogSet.HideCondition(31272)] = 56;
            handlerToken[DialogSet.HideCondition(31275)] = 57;
            handlerToken[DialogSet.HideCondition(31278)] = 58;
            handlerToken[DialogSet.HideCondition(31281)] = 59;
            handlerToken[DialogSet.HideCondition(31304)] = 60;
            handlerToken[DialogSet.HideCondition(31323)] = 61;
            handlerToken[DialogSet.HideCondition(31348)] = 62;
            handlerToken[DialogSet.HideCondition(31371)] = 63;
            // The values are written as literals, so inserting or removing a statement does not
            // renumber the ones after it. Keeping the values contiguous means editing every later
            // literal by hand. If the two tables are meant to stay alike, the same edit is needed
            // in QuoteDeployment.
            handlerToken[DialogSet.HideCondition(32095)] = 64;
            handlerToken[DialogSet.HideCondition(31411)] = 65;
            handlerToken[DialogSet.HideCondition(31414)] = 66;
            handlerToken[DialogSet.HideCondition(31417)] = 67;
            handlerToken[DialogSet.HideCondition(31420)] = 68;
            handlerToken[DialogSet.HideCondition(31423)] = 69;
            handlerToken[DialogSet.HideCondition(31426)] = 70;
            handlerToken[DialogSet.HideCondition(31429)] = 71;
            handlerToken[DialogSet.HideCondition(31432)] = 72;
            handlerToken[DialogSet.HideCondition(31435)] = 73;
            handlerToken[DialogSet.HideCondition(31438)] = 74;
            handlerToken[DialogSet.HideCondition(31441)] = 75;
            handlerToken[DialogSet.HideCondition(31444)] = 76;
            handlerToken[DialogSet.HideCondition(31447)] = 77;
            handlerToken[DialogSet.HideCondition(31450)] = 78;
            handlerToken[DialogSet.HideCondition(31453)] = 79;
            handlerToken[DialogSet.HideCondition(31456)] = 80;
            handlerToken[DialogSet.HideCondition(31459)] = 81;
            handlerToken[DialogSet.HideCondition(31462)] = 82;
            handlerToken[DialogSet.HideCondition(31465)] = 83;
            handlerToken[DialogSet.HideCondition(31468)] = 84;
            handlerToken[DialogSet.HideCondition(31471)] = 85;
            handlerToken[DialogSet.HideCondition(31474)] = 86;
            handlerToken[DialogSet.HideCondition(31477)] = 87;
            handlerToken[DialogSet.HideCondition(31480)] = 88;
            handlerToken[DialogSet.HideCondition(31483)] = 89;
            handlerToken[DialogSet.HideCondition(31486)] = 90;
            handlerToken[DialogSet.HideCondition(31489)] = 91;
            // From value 92 onward, the arguments stop rising steadily and jump around, for
            // example 31508, 31515, 31536, then 31907 and 37881. Nothing here depends on the
            // argument order beyond the values assigned.
            handlerToken[DialogSet.HideCondition(31508)] = 92;
            handlerToken[DialogSet.HideCondition(31515)] = 93;
            handlerToken[DialogSet.HideCondition(31536)] = 94;
            // This is the first use of argument 31907, stored with 95. The same argument comes
            // back with values 97, 109, 111, 112, 117 and 125. The indexer setter overwrites a
            // repeated key instead of throwing, as Add would. If HideCondition returns the same
            // string each time, that key ends up mapped to 125, and none of the earlier numbers
            // stays the value of any key.
            handlerToken[DialogSet.HideCondition(31907)] = 95;
            handlerToken[DialogSet.HideCondition(37881)] = 96;
            // This is the second write for argument 31907. From this point a lookup of that key
            // yields 97 instead of 95, until the next write with the same argument replaces it
            // again.
            handlerToken[DialogSet.HideCondition(31907)] = 97;
            handlerToken[DialogSet.HideCondition(31920)] = 98;
            handlerToken[DialogSet.HideCondition(31628)] = 99;
            handlerToken[DialogSet.HideCondition(31949)] = 100;
            handlerToken[DialogSet.HideCondition(32030)] = 101;
            handlerToken[DialogSet.HideCondition(31827)] = 102;
            handlerToken[DialogSet.HideCondition(31840)] = 103;
            handlerToken[DialogSet.HideCondition(32117)] = 104;
            handlerToken[DialogSet.HideCondition(32047)] = 105;
            handlerToken[DialogSet.HideCondition(33141)] = 106;
            handlerToken[DialogSet.HideCondition(31748)] = 107;
            handlerToken[DialogSet.HideCondition(32349)] = 108;
            handlerToken[DialogSet.HideCondition(31907)] = 109;
            handlerToken[DialogSet.HideCondition(33254)] = 110;
            handlerToken[DialogSet.HideCondition(31907)] = 111;
            handlerToken[DialogSet.HideCondition(31907)] = 112;
            handlerToken[DialogSet.HideCondition(31392)] = 113;
            handlerToken[DialogSet.HideCondition(30897)] = 114;
            handlerToken[DialogSet.HideCondition(31696)] = 115;
            handlerToken[DialogSet.HideCondition(31974)] = 116;
            handlerToken[DialogSet.HideCondition(31907)] = 117;
            handlerToken[DialogSet.HideCondition(31814)] = 118;
            handlerToken[DialogSet.HideCondition(32282)] = 119;
            handlerToken[DialogSet.HideCondition(32138)] = 120;
            handlerToken[DialogSet.HideCondition(32502)] = 121;
            handlerToken[DialogSet.HideCondition(33606)] = 122;
            handlerToken[DialogSet.HideCondition(31775)] = 123;
            handlerToken[DialogSet.HideCondition(32427)] = 124;
            // This is the last write for argument 31907, so 125 is the value that key keeps once
            // the method returns.
            handlerToken[DialogSet.HideCondition(31907)] = 125;
            handlerToken[DialogSet.HideCondition(33719)] = 126;
            handlerToken[DialogSet.HideCondition(33235)] = 127;
            // The value counter rises by one per statement regardless of repeated arguments, so
            // 128 reflects statement order, not how many distinct keys exist. Before this
            // statement, 128 writes ran and six of them reused the 31907 argument. That leaves at
            // most 122 keys before this write and at most 123 after it.
            handlerToken[DialogSet.HideCondition(31557)] = 128;
            handlerToken[DialogSet.HideCondition(31578)] = 129;
            handlerToken[DialogSet.HideCondition(31587)] = 130;
            handlerToken[DialogSet.HideCondition(31656)] = 131;
            handlerToken[DialogSet.HideCondition(31621)] = 132;
            handlerToken[DialogSet.HideCondition(32607)] = 133;
            handlerToken[DialogSet.HideCondition(31641)] = 134;
            handlerToken[DialogSet.HideCondition(32192)] = 135;
            handlerToken[DialogSet.HideCondition(32783)] = 136;
            handlerToken[DialogSet.HideCondition(32300)] = 137;
            handlerToken[DialogSet.HideCondition(31721)] = 138;
            handlerToken[DialogSet.HideCondition(32476)] = 139;
            // Argument 30995 was already written with value 13 near the top of the method. This
            // write replaces it with 140, assuming HideCondition gives the same string for the
            // same argument, so no key is left holding 13.
            handlerToken[DialogSet.HideCondition(30995)] = 140;
            handlerToken[DialogSet.HideCondition(32700)] = 141;
            handlerToken[DialogSet.HideCondition(32149)] = 142;
            handlerToken[DialogSet.HideCondition(32626)] = 143;
            handlerToken[DialogSet.HideCondition(32543)] = 144;
            handlerToken[DialogSet.HideCondition(32677)] = 145;
            handlerToken[DialogSet.HideCondition(32756)] = 146;
            handlerToken[DialogSet.HideCondition(32106)] = 147;
            handlerToken[DialogSet.HideCondition(32497)] = 148;
            handlerToken[DialogSet.HideCondition(31888)] = 149;
            handlerToken[DialogSet.HideCondition(31859)] = 150;
            handlerToken[DialogSet.HideCondition(32218)] = 151;
            handlerToken[DialogSet.HideCondition(32453)] = 152;
            handlerToken[DialogSet.HideCondition(32354)] = 153;
            handlerToken[DialogSet.HideCondition(32001)] = 154;
            handlerToken[DialogSet.HideCondition(32573)] = 155;
            handlerToken[DialogSet.HideCondition(32528)] = 156;
            handlerToken[DialogSet.HideCondition(32650)] = 157;
            handlerToken[DialogSet.HideCondition(32070)] = 158;
            handlerToken[DialogSet.HideCondition(32857)] = 159;
            handlerToken[DialogSet.HideCondition(32802)] = 160;
            handlerToken[DialogSet.HideCondition(32815)] = 161;
            handlerToken[DialogSet.HideCondition(32881)] = 162;
            handlerToken[DialogSet.HideCondition(32838)] = 163;
            handlerToken[DialogSet.HideCondition(32870)] = 164;
            handlerToken[DialogSet.HideCondition(32295)] = 165;
            handlerToken[DialogSet.HideCondition(32894)] = 166;
            handlerToken[DialogSet.HideCondition(32966)] = 167;
            handlerToken[DialogSet.HideCondition(32911)] = 168;
            handlerToken[DialogSet.HideCondition(32924)] = 169;
            handlerToken[DialogSet.HideCondition(32947)] = 170;
            handlerToken[DialogSet.HideCondition(33034)] = 171;
            handlerToken[DialogSet.HideCondition(32979)] = 172;
            handlerToken[DialogSet.HideCondition(32992)] = 173;
            handlerToken[DialogSet.HideCondition(33015)] = 174;
            handlerToken[DialogSet.HideCondition(32521)] = 175;
            handlerToken[DialogSet.HideCondition(33047)] = 176;
            handlerToken[DialogSet.HideCondition(33115)] = 177;
            handlerToken[DialogSet.HideCondition(33060)] = 178;
            handlerToken[DialogSet.HideCondition(33073)] = 179;
            handlerToken[DialogSet.HideCondition(33128)] = 180;
            handlerToken[DialogSet.HideCondition(33096)] = 181;
            handlerToken[DialogSet.HideCondition(32739)] = 182;
            handlerToken[DialogSet.HideCondition(32336)] = 183;
            handlerToken[DialogSet.HideCondition(33209)] = 184;
            handlerToken[DialogSet.HideCondition(33154)] = 185;
            handlerToken[DialogSet.HideCondition(33167)] = 186;
            handlerToken[DialogSet.HideCondition(33190)] = 187;
            handlerToken[DialogSet.HideCondition(33222)] = 188;
            handlerToken[DialogSet.HideCondition(32562)] = 189;
            handlerToken[DialogSet.HideCondition(32432)] = 190;
            handlerToken[DialogSet.HideCondition(33322)] = 191;
            handlerToken[DialogSet.HideCondition(33267)] = 192;
            handlerToken[DialogSet.HideCondition(33280)] = 193;
            handlerToken[DialogSet.HideCondition(33346)] = 194;
            handlerToken[DialogSet.HideCondition(33303)] = 195;
            handlerToken[DialogSet.HideCondition(33335)] = 196;
            handlerToken[DialogSet.HideCondition(32379)] = 197;
            handlerToken[DialogSet.HideCondition(33359)] = 198;
            handlerToken[DialogSet.HideCondition(33431)] = 199;
            handlerToken[DialogSet.HideCondition(33376)] = 200;
            handlerToken[DialogSet.HideCondition(33389)] = 201;
            handlerToken[DialogSet.HideCondition(33412)] = 202;
            handlerToken[DialogSet.HideCondition(33499)] = 203;
            handlerToken[DialogSet.HideCondition(33444)] = 204;
            handlerToken[DialogSet.HideCondition(33457)] = 205;
            handlerToken[DialogSet.HideCondition(33480)] = 206;
            handlerToken[DialogSet.HideCondition(32732)] = 207;
            handlerToken[DialogSet.HideCondition(33512)] = 208;
            handlerToken[DialogSet.HideCondition(33580)] = 209;
            handlerToken[DialogSet.HideCondition(33525)] = 210;
            handlerToken[DialogSet.HideCondition(33538)] = 211;
            handlerToken[DialogSet.HideCondition(33593)] = 212;
            handlerToken[DialogSet.HideCondition(33561)] = 213;
            handlerToken[DialogSet.HideCondition(32594)] = 214;
            handlerToken[DialogSet.HideCondition(32414)] = 215;
            handlerToken[DialogSet.HideCondition(33674)] = 216;
            handlerToken[DialogSet.HideCondition(33619)] = 217;
            handlerToken[DialogSet.HideCondition(33632)] = 218;
            handlerToken[DialogSet.HideCondition(33655)] = 219;
            handlerToken[DialogSet.HideCondition(33687)] = 220;
            handlerToken[DialogSet.HideCondition(32639)] = 221;
            // The final statement stores 222. Seven writes share argument 31907 and two share
            // 30995. If equal arguments give equal strings, at most 216 distinct keys remain in
            // handlerToken when the method returns.
            handlerToken[DialogSet.HideCondition(33700)] = 222;
        }
        /// <summary>
        /// Fills captionAvailable with the same argument-to-position pairing as IncreaseComponent:
        /// the argument sequence and the values 0 to 222 match it entry for entry. The two tables
        /// are separate Dictionary instances, so adding, removing or changing an entry in one
        /// leaves the other untouched.
        /// </summary>
        private static void QuoteDeployment()
        {
            // A new instance replaces any earlier one, as in IncreaseComponent. Running the method
            // again resets captionAvailable to exactly the pairs written below.
            captionAvailable = new Dictionary<string, int>();
            // This is the same first pair as in handlerToken: HideCondition(30788) maps to
            // position 0, and each following statement raises the value by one.
            captionAvailable[DialogSet.HideCondition(30788)] = 0;
            captionAvailable[DialogSet.HideCondition(30799)] = 1;
            captionAvailable[DialogSet.HideCondition(30812)] = 2;
            captionAvailable[DialogSet.HideCondition(30829)] = 3;
            captionAvailable[DialogSet.HideCondition(30850)] = 4;
            captionAvailable[DialogSet.HideCondition(30863)] = 5;
            captionAvailable[DialogSet.HideCondition(30878)] = 6;
            captionAvailable[DialogSet.HideCondition(31673)] = 7;
            captionAvailable[DialogSet.HideCondition(30918)] = 8;
            captionAvailable[DialogSet.HideCondition(30937)] = 9;
            captionAvailable[DialogSet.HideCondition(30958)] = 10;
            captionAvailable[DialogSet.HideCondition(30975)] = 11;
            captionAvailable[DialogSet.HideCondition(30984)] = 12;
            captionAvailable[DialogSet.HideCondition(30995)] = 13;
            captionAvailable[DialogSet.HideCondition(31008)] = 14;
            captionAvailable[DialogSet.HideCondition(31021)] = 15;
            captionAvailable[DialogSet.HideCondition(31032)] = 16;
            captionAvailable[DialogSet.HideCondition(31041)] = 17;
            captionAvailable[DialogSet.HideCondition(31048)] = 18;
            captionAvailable[DialogSet.HideCondition(31055)] = 19;
            captionAvailable[DialogSet.HideCondition(31066)] = 20;
            captionAvailable[DialogSet.HideCondition(31075)] = 21;
            captionAvailable[DialogSet.HideCondition(31084)] = 22;
            captionAvailable[DialogSet.HideCondition(31091)] = 23;
            captionAvailable[DialogSet.HideCondition(31102)] = 24;
            captionAvailable[DialogSet.HideCondition(31113)] = 25;
            captionAvailable[DialogSet.HideCondition(31122)] = 26;
            captionAvailable[DialogSet.HideCondition(31133)] = 27;
            captionAvailable[DialogSet.HideCondition(31152)] = 28;
            captionAvailable[DialogSet.HideCondition(31161)] = 29;
            captionAvailable[DialogSet.HideCondition(31172)] = 30;
            captionAvailable[DialogSet.HideCondition(31187)] = 31;
            captionAvailable[DialogSet.HideCondition(31204)] = 32;
            captionAvailable[DialogSet.HideCondition(31209)] = 33;
            captionAvailable[DialogSet.HideCondition(31212)] = 34;
            captionAvailable[DialogSet.HideCondition(31215)] = 35;
            captionAvailable[DialogSet.HideCondition(31218)] = 36;
            captionAvailable[DialogSet.HideCondition(31221)] = 37;
            captionAvailable[DialogSet.HideCondition(31224)] = 38;
            captionAvailable[DialogSet.HideCondition(31227)] = 39;
            captionAvailable[DialogSet.HideCondition(166)] = 40;
            captionAvailable[DialogSet.HideCondition(31230)] = 41;
            captionAvailable[DialogSet.HideCondition(31233)] = 42;
            captionAvailable[DialogSet.HideCondition(31236)] = 43;
            captionAvailable[DialogSet.HideCondition(31239)] = 44;
            captionAvailable[DialogSet.HideCondition(31242)] = 45;
            captionAvailable[DialogSet.HideCondition(31245)] = 46;
            captionAvailable[DialogSet.HideCondition(31248)] = 47;
            captionAvailable[DialogSet.HideCondition(31251)] = 48;
            captionAvailable[DialogSet.HideCondition(31254)] = 49;
            captionAvailable[DialogSet.HideCondition(31257)] = 50;
            captionAvailable[DialogSet.HideCondition(31260)] = 51;
            captionAvailable[DialogSet.HideCondition(31263)] = 52;
            captionAvailable[DialogSet.HideCondition(31266)] = 53;
            captionAvailable[DialogSet.HideCondition(163)] = 54;
            captionAvailable[DialogSet.HideCondition(31269)] = 55;
            captionAvailable[DialogSet.HideCondition(31272)] = 56;
            captionAvailable[DialogSet.HideCondition(31275)] = 57;
            captionAvailable[DialogSet.HideCondition(31278)] = 58;
            captionAvailable[DialogSet.HideCondition(31281)] = 59;
            captionAvailable[DialogSet.HideCondition(31304)] = 60;
            captionAvailable[DialogSet.HideCondition(31323)] = 61;
            captionAvailable[DialogSet.HideCondition(31348)] = 62;
            captionAvailable[DialogSet.HideCondition(31371)] = 63;
            captionAvailable[DialogSet.HideCondition(32095)] = 64;
            captionAvailable[DialogSet.HideCondition(31411)] = 65;
            captionAvailable[DialogSet.HideCondition(31414)] = 66;
            captionAvailable[DialogSet.HideCondition(31417)] = 67;
            captionAvailable[DialogSet.HideCondition(31420)] = 68;
            captionAvailable[DialogSet.HideCondition(31423)] = 69;
            captionAvailable[DialogSet.HideCondition(31426)] = 70;
            captionAvailable[DialogSet.HideCondition(31429)] = 71;
            captionAvailable[DialogSet.HideCondition(31432)] = 72;
            captionAvailable[DialogSet.HideCondition(31435)] = 73;
            captionAvailable[DialogSet.HideCondition(31438)] = 74;
            captionAvailable[DialogSet.HideCondition(31441)] = 75;
            captionAvailable[DialogSet.HideCondition(31444)] = 76;
            captionAvailable[DialogSet.HideCondition(31447)] = 77;
            captionAvailable[DialogSet.HideCondition(31450)] = 78;
            captionAvailable[DialogSet.HideCondition(31453)] = 79;
            captionAvailable[DialogSet.HideCondition(31456)] = 80;
            captionAvailable[DialogSet.HideCondition(31459)] = 81;
            captionAvailable[DialogSet.HideCondition(31462)] = 82;
            captionAvailable[DialogSet.HideCondition(31465)] = 83;
            captionAvailable[DialogSet.HideCondition(31468)] = 84;
            captionAvailable[DialogSet.HideCondition(31471)] = 85;
            captionAvailable[DialogSet.HideCondition(31474)] = 86;
            captionAvailable[DialogSet.HideCondition(31477)] = 87;
            captionAvailable[DialogSet.HideCondition(31480)] = 88;
            captionAvailable[DialogSet.HideCondition(31483)] = 89;
            captionAvailable[DialogSet.HideCondition(31486)] = 90;
            captionAvailable[DialogSet.HideCondition(31489)] = 91;
            captionAvailable[DialogSet.HideCondition(31508)] = 92;
            captionAvailable[DialogSet.HideCondition(31515)] = 93;
            captionAvailable[DialogSet.HideCondition(31536)] = 94;
            // Argument 31907 repeats here just as in IncreaseComponent, with values 95, 97, 109,
            // 111, 112, 117 and 125. The last write wins, leaving that key at 125.
            captionAvailable[DialogSet.HideCondition(31907)] = 95;
            captionAvailable[DialogSet.HideCondition(37881)] = 96;
            captionAvailable[DialogSet.HideCondition(31907)] = 97;
            captionAvailable[DialogSet.HideCondition(31920)] = 98;
            captionAvailable[DialogSet.HideCondition(31628)] = 99;
            captionAvailable[DialogSet.HideCondition(31949)] = 100;
            captionAvailable[DialogSet.HideCondition(32030)] = 101;
            captionAvailable[DialogSet.HideCondition(31827)] = 102;
            captionAvailable[DialogSet.HideCondition(31840)] = 103;
            captionAvailable[DialogSet.HideCondition(32117)] = 104;
            captionAvailable[DialogSet.HideCondition(32047)] = 105;
            captionAvailable[DialogSet.HideCondition(33141)] = 106;
            captionAvailable[DialogSet.HideCondition(31748)] = 107;
            captionAvailable[DialogSet.HideCondition(32349)] = 108;
            captionAvailable[DialogSet.HideCondition(31907)] = 109;
            captionAvailable[DialogSet.HideCondition(33254)] = 110;
            captionAvailable[DialogSet.HideCondition(31907)] = 111;
            captionAvailable[DialogSet.HideCondition(31907)] = 112;
            captionAvailable[DialogSet.HideCondition(31392)] = 113;
            captionAvailable[DialogSet.HideCondition(30897)] = 114;
            captionAvailable[DialogSet.HideCondition(31696)] = 115;
            captionAvailable[DialogSet.HideCondition(31974)] = 116;
            captionAvailable[DialogSet.HideCondition(31907)] = 117;
            captionAvailable[DialogSet.HideCondition(31814)] = 118;
            captionAvailable[DialogSet.HideCondition(32282)] = 119;
            captionAvailable[DialogSet.HideCondition(32138)] = 120;
            captionAvailable[DialogSet.HideCondition(32502)] = 121;
            captionAvailable[DialogSet.HideCondition(33606)] = 122;
            captionAvailable[DialogSet.HideCondition(31775)] = 123;
            captionAvailable[DialogSet.HideCondition(32427)] = 124;
            captionAvailable[DialogSet.HideCondition(31907)] = 125;
            captionAvailable[DialogSet.HideCondition(33719)] = 126;
            captionAvailable[DialogSet.HideCondition(33235)] = 127;
            captionAvailable[DialogSet.HideCondition(31557)] = 128;
            captionAvailable[DialogSet.HideCondition(31578)] = 129;
            captionAvailable[DialogSet.HideCondition(31587)] = 130;
            captionAvailable[DialogSet.HideCondition(31656)] = 131;
            captionAvailable[DialogSet.HideCondition(31621)] = 132;
            captionAvailable[DialogSet.HideCondition(32607)] = 133;
            captionAvailable[DialogSet.HideCondition(31641)] = 134;
            captionAvailable[DialogSet.HideCondition(32192)] = 135;
            captionAvailable[DialogSet.HideCondition(32783)] = 136;
            captionAvailable[DialogSet.HideCondition(32300)] = 137;
            captionAvailable[DialogSet.HideCondition(31721)] = 138;
            captionAvailable[DialogSet.HideCondition(32476)] = 139;
            // This repeats the 30995 argument first written with value 13 and replaces it with
            // 140, as in the other table.
            captionAvailable[DialogSet.HideCondition(30995)] = 140;
            captionAvailable[DialogSet.HideCondition(32700)] = 141;
            captionAvailable[DialogSet.HideCondition(32149)] = 142;
            captionAvailable[DialogSet.HideCondition(32626)] = 143;
            captionAvailable[DialogSet.HideCondition(32543)] = 144;
            captionAvailable[DialogSet.HideCondition(32677)] = 145;
            captionAvailable[DialogSet.HideCondition(32756)] = 146;
            captionAvailable[DialogSet.HideCondition(32106)] = 147;
            captionAvailable[DialogSet.HideCondition(32497)] = 148;
            captionAvailable[DialogSet.HideCondition(31888)] = 149;
            captionAvailable[DialogSet.HideCondition(31859)] = 150;
            captionAvailable[DialogSet.HideCondition(32218)] = 151;
            captionAvailable[DialogSet.HideCondition(32453)] = 152;
            captionAvailable[DialogSet.HideCondition(32354)] = 153;
            captionAvailable[DialogSet.HideCondition(32001)] = 154;
            captionAvailable[DialogSet.HideCondition(32573)] = 155;
            captionAvailable[DialogSet.HideCondition(32528)] = 156;
            captionAvailable[DialogSet.HideCondition(32650)] = 157;
            captionAvailable[DialogSet.HideCondition(32070)] = 158;
            captionAvailable[DialogSet.HideCondition(32857)] = 159;
            captionAvailable[DialogSet.HideCondition(32802)] = 160;
            captionAvailable[DialogSet.HideCondition(32815)] = 161;
            captionAvailable[DialogSet.HideCondition(32881)] = 162;
            captionAvailable[DialogSet.HideCondition(32838)] = 163;
            captionAvailable[DialogSet.HideCondition(32870)] = 164;
            captionAvailable[DialogSet.HideCondition(32295)] = 165;
            captionAvailable[DialogSet.HideCondition(32894)] = 166;
            captionAvailable[DialogSet.HideCondition(32966)] = 167;
            captionAvailable[DialogSet.HideCondition(32911)] = 168;
            captionAvailable[DialogSet.HideCondition(32924)] = 169;
            captionAvailable[DialogSet.HideCondition(32947)] = 170;
            captionAvailable[DialogSet.HideCondition(33034)] = 171;
            captionAvailable[DialogSet.HideCondition(32979)] = 172;
            captionAvailable[DialogSet.HideCondition(32992)] = 173;
            captionAvailable[DialogSet.HideCondition(33015)] = 174;
            captionAvailable[DialogSet.HideCondition(32521)] = 175;
            captionAvailable[DialogSet.HideCondition(33047)] = 176;
            captionAvailable[DialogSet.HideCondition(33115)] = 177;
            captionAvailable[DialogSet.HideCondition(33060)] = 178;
            captionAvailable[DialogSet.HideCondition(33073)] = 179;
            captionAvailable[DialogSet.HideCondition(33128)] = 180;
            captionAvailable[DialogSet.HideCondition(33096)] = 181;
            captionAvailable[DialogSet.HideCondition(32739)] = 182;
            captionAvailable[DialogSet.HideCondition(32336)] = 183;
            captionAvailable[DialogSet.HideCondition(33209)] = 184;
            captionAvailable[DialogSet.HideCondition(33154)] = 185;
            captionAvailable[DialogSet.HideCondition(33167)] = 186;
            captionAvailable[DialogSet.HideCondition(33190)] = 187;
            captionAvailable[DialogSet.HideCondition(33222)] = 188;
            captionAvailable[DialogSet.HideCondition(32562)] = 189;
            captionAvailable[DialogSet.HideCondition(32432)] = 190;
            captionAvailable[DialogSet.HideCondition(33322)] = 191;
            captionAvailable[DialogSet.HideCondition(33267)] = 192;
            captionAvailable[DialogSet.HideCondition(33280)] = 193;
            captionAvailable[DialogSet.HideCondition(33346)] = 194;
            captionAvailable[DialogSet.HideCondition(33303)] = 195;
            captionAvailable[DialogSet.HideCondition(33335)] = 196;
            captionAvailable[DialogSet.HideCondition(32379)] = 197;
            captionAvailable[DialogSet.HideCondition(33359)] = 198;
            captionAvailable[DialogSet.HideCondition(33431)] = 199;
            captionAvailable[DialogSet.HideCondition(33376)] = 200;
            captionAvailable[DialogSet.HideCondition(33389)] = 201;
            captionAvailable[DialogSet.HideCondition(33412)] = 202;
            captionAvailable[DialogSet.HideCondition(33499)] = 203;
            captionAvailable[DialogSet.HideCondition(33444)] = 204;
            captionAvailable[DialogSet.HideCondition(33457)] = 205;
            captionAvailable[DialogSet.HideCondition(33480)] = 206;
            captionAvailable[DialogSet.HideCondition(32732)] = 207;
            captionAvailable[DialogSet.HideCondition(33512)] = 208;
            captionAvailable[DialogSet.HideCondition(33580)] = 209;
            captionAvailable[DialogSet.HideCondition(33525)] = 210;
            captionAvailable[DialogSet.HideCondition(33538)] = 211;
            captionAvailable[DialogSet.HideCondition(33593)] = 212;
            captionAvailable[DialogSet.HideCondition(33561)] = 213;
            captionAvailable[DialogSet.HideCondition(32594)] = 214;
            captionAvailable[DialogSet.HideCondition(32414)] = 215;
            captionAvailable[DialogSet.HideCondition(33674)] = 216;
            captionAvailable[DialogSet.HideCondition(33619)] = 217;
            captionAvailable[DialogSet.HideCondition(33632)] = 218;
            captionAvailable[DialogSet.HideCondition(33655)] = 219;
            captionAvailable[DialogSet.HideCondition(33687)] = 220;
            captionAvailable[DialogSet.HideCondition(32639)] = 221;
            // The last pair, value 222, matches the end of IncreaseComponent. A change to either
            // method's list needs the matching change in the other if the two lookups are to
            // return the same positions for the same string.
            captionAvailable[DialogSet.HideCondition(33700)] = 222;
        }
        /// <summary>
        /// Overrides the inherited LoadConfig with a get accessor only, so callers can read the
        /// array reference but cannot replace it through this property.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] LoadConfig
        {
            get
            {
                // Returns the field's array reference itself, not a copy, because arrays are
                // reference types. A caller that writes into an element changes what every later
                // read of LoadConfig sees. The getter does nothing beyond this field read, so
                // repeated calls cost only the read.
                return addressLength;
            }
        }
    }
}
