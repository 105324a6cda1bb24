/*
 * Builds two static lookup tables that map strings returned by PathAttribute.UpdateGroup to small
 * integers, one held in colorToken and one in lastName. Each method creates a fresh
 * Dictionary<string, int>, stores it in its field, then fills it with 223 indexer writes whose
 * values run from 0 to 222 in the order they are written. Both methods pass the same arguments in
 * the same order, so if UpdateGroup returns equal strings for equal arguments, the two tables end
 * up with the same contents. Because every write goes through the indexer, a repeated key takes
 * its later value instead of throwing, and a lookup sees the last value written for that key.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
    /// <summary>
    /// Replaces colorToken with a newly built table. Any table the field held before is dropped
    /// rather than merged, so a second call rebuilds from scratch instead of adding to the first.
    /// Each value is the position of its write in the sequence below and is not computed from the
    /// argument. Inserting a line in the middle therefore means renumbering every line after it to
    /// keep the values running 0 to 222 without breaks, and removing one leaves a gap unless the
    /// rest are shifted down.
    /// </summary>
    private static void SortDisk()
    {
        // The table is assigned to colorToken before any entry is written. An exception from
        // UpdateGroup partway through therefore leaves the field holding only the entries written
        // up to that point. The default string comparer matches keys by ordinal, case-sensitive
        // equality. A null string would make the indexer throw ArgumentNullException at that line,
        // with the same partial result.
        colorToken = new Dictionary<string, int>();
        // Indexer assignment adds the key when it is absent and replaces its value when it is
        // present. The order of these lines therefore decides the final value of any key written
        // more than once. This differs from Add, which throws ArgumentException for a key that is
        // already present. The first write gives value 0, so each value equals the number of
        // writes that come before it in this method.
        colorToken[PathAttribute.UpdateGroup(30069)] = 0;
        colorToken[PathAttribute.UpdateGroup(30080)] = 1;
        colorToken[PathAttribute.UpdateGroup(30093)] = 2;
        colorToken[PathAttribute.UpdateGroup(30110)] = 3;
        colorToken[PathAttribute.UpdateGroup(30131)] = 4;
        colorToken[PathAttribute.UpdateGroup(30144)] = 5;
        colorToken[PathAttribute.UpdateGroup(30159)] = 6;
        colorToken[PathAttribute.UpdateGroup(30954)] = 7;
        colorToken[PathAttribute.UpdateGroup(30199)] = 8;
        colorToken[PathAttribute.UpdateGroup(30218)] = 9;
        colorToken[PathAttribute.UpdateGroup(30239)] = 10;
        colorToken[PathAttribute.UpdateGroup(30256)] = 11;
        colorToken[PathAttribute.UpdateGroup(30265)] = 12;
        // The argument 30276 appears here for value 13 and again further down for value 140. If
        // UpdateGroup gives the same string both times, the 13 written here is replaced, and a
        // lookup of that key returns 140.
        colorToken[PathAttribute.UpdateGroup(30276)] = 13;
        colorToken[PathAttribute.UpdateGroup(30289)] = 14;
        colorToken[PathAttribute.UpdateGroup(30302)] = 15;
        colorToken[PathAttribute.UpdateGroup(30313)] = 16;
        colorToken[PathAttribute.UpdateGroup(30322)] = 17;
        colorToken[PathAttribute.UpdateGroup(30329)] = 18;
        colorToken[PathAttribute.UpdateGroup(30336)] = 19;
        colorToken[PathAttribute.UpdateGroup(30347)] = 20;
        colorToken[PathAttribute.UpdateGroup(30356)] = 21;
        colorToken[PathAttribute.UpdateGroup(30365)] = 22;
        colorToken[PathAttribute.UpdateGroup(30372)] = 23;
        colorToken[PathAttribute.UpdateGroup(30383)] = 24;
        colorToken[PathAttribute.UpdateGroup(30394)] = 25;
        colorToken[PathAttribute.UpdateGroup(30403)] = 26;
        colorToken[PathAttribute.UpdateGroup(30414)] = 27;
        colorToken[PathAttribute.UpdateGroup(30433)] = 28;
        colorToken[PathAttribute.UpdateGroup(30442)] = 29;
        colorToken[PathAttribute.UpdateGroup(30453)] = 30;
        colorToken[PathAttribute.UpdateGroup(30468)] = 31;
        colorToken[PathAttribute.UpdateGroup(30485)] = 32;
        colorToken[PathAttribute.UpdateGroup(30490)] = 33;
        colorToken[PathAttribute.UpdateGroup(30493)] = 34;
        colorToken[PathAttribute.UpdateGroup(30496)] = 35;
        colorToken[PathAttribute.UpdateGroup(30499)] = 36;
        colorToken[PathAttribute.UpdateGroup(30502)] = 37;
        colorToken[PathAttribute.UpdateGroup(30505)] = 38;
        colorToken[PathAttribute.UpdateGroup(30508)] = 39;
        colorToken[PathAttribute.UpdateGroup(30511)] = 40;
        colorToken[PathAttribute.UpdateGroup(30514)] = 41;
        colorToken[PathAttribute.UpdateGroup(30517)] = 42;
        colorToken[PathAttribute.UpdateGroup(30520)] = 43;
        colorToken[PathAttribute.UpdateGroup(30523)] = 44;
        colorToken[PathAttribute.UpdateGroup(30526)] = 45;
        colorToken[PathAttribute.UpdateGroup(30529)] = 46;
        colorToken[PathAttribute.UpdateGroup(30532)] = 47;
        colorToken[PathAttribute.UpdateGroup(30535)] = 48;
        colorToken[PathAttribute.UpdateGroup(30538)] = 49;
        colorToken[PathAttribute.UpdateGroup(30541)] = 50;
        colorToken[PathAttribute.UpdateGroup(30544)] = 51;
        colorToken[PathAttribute.UpdateGroup(30547)] = 52;
        colorToken[PathAttribute.UpdateGroup(30550)] = 53;
        colorToken[PathAttribute.UpdateGroup(30553)] = 54;
        colorToken[PathAttribute.UpdateGroup(30556)] = 55;
        colorToken[PathAttribute.UpdateGroup(30559)] = 56;
        colorToken[PathAttribute.UpdateGroup(30562)] = 57;
        colorToken[PathAttribute.UpdateGroup(30565)] = 58;
        colorToken[PathAttribute.UpdateGroup(30568)] = 59;
        // The arguments are not in ascending order. For example, 31376 gives value 64, 28812 gives
        // 68 and 29210 gives 71, each well away from its neighbours. Only a line's position sets
        // its value, so reordering arguments changes which key gets which number.
        colorToken[PathAttribute.UpdateGroup(30591)] = 60;
        colorToken[PathAttribute.UpdateGroup(30610)] = 61;
        colorToken[PathAttribute.UpdateGroup(30635)] = 62;
        colorToken[PathAttribute.UpdateGroup(30658)] = 63;
        colorToken[PathAttribute.UpdateGroup(31376)] = 64;
        colorToken[PathAttribute.UpdateGroup(30698)] = 65;
        colorToken[PathAttribute.UpdateGroup(30701)] = 66;
        colorToken[PathAttribute.UpdateGroup(30704)] = 67;
        colorToken[PathAttribute.UpdateGroup(28812)] = 68;
        colorToken[PathAttribute.UpdateGroup(30707)] = 69;
        colorToken[PathAttribute.UpdateGroup(30710)] = 70;
        colorToken[PathAttribute.UpdateGroup(29210)] = 71;
        colorToken[PathAttribute.UpdateGroup(30713)] = 72;
        colorToken[PathAttribute.UpdateGroup(30716)] = 73;
        colorToken[PathAttribute.UpdateGroup(30719)] = 74;
        colorToken[PathAttribute.UpdateGroup(30722)] = 75;
        colorToken[PathAttribute.UpdateGroup(30725)] = 76;
        colorToken[PathAttribute.UpdateGroup(30728)] = 77;
        colorToken[PathAttribute.UpdateGroup(30731)] = 78;
        colorToken[PathAttribute.UpdateGroup(30734)] = 79;
        colorToken[PathAttribute.UpdateGroup(30737)] = 80;
        colorToken[PathAttribute.UpdateGroup(30740)] = 81;
        colorToken[PathAttribute.UpdateGroup(30743)] = 82;
        colorToken[PathAttribute.UpdateGroup(30746)] = 83;
        colorToken[PathAttribute.UpdateGroup(30749)] = 84;
        colorToken[PathAttribute.UpdateGroup(30752)] = 85;
        colorToken[PathAttribute.UpdateGroup(30755)] = 86;
        colorToken[PathAttribute.UpdateGroup(30758)] = 87;
        colorToken[PathAttribute.UpdateGroup(30761)] = 88;
        colorToken[PathAttribute.UpdateGroup(30764)] = 89;
        colorToken[PathAttribute.UpdateGroup(30767)] = 90;
        colorToken[PathAttribute.UpdateGroup(30770)] = 91;
        colorToken[PathAttribute.UpdateGroup(30789)] = 92;
        colorToken[PathAttribute.UpdateGroup(30796)] = 93;
        colorToken[PathAttribute.UpdateGroup(30817)] = 94;
        // The argument 31188 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125.
        // When each of those calls returns the same string, each write replaces the one before it.
        // The key then ends at 125, and no lookup can return 95, 97, 109, 111, 112 or 117.
        colorToken[PathAttribute.UpdateGroup(31188)] = 95;
        colorToken[PathAttribute.UpdateGroup(37162)] = 96;
        // Second of the seven writes for 31188. Its value 97 replaces the 95 written two lines
        // earlier and is itself replaced by 109 further down, under the same equal-strings
        // condition.
        colorToken[PathAttribute.UpdateGroup(31188)] = 97;
        colorToken[PathAttribute.UpdateGroup(31201)] = 98;
        colorToken[PathAttribute.UpdateGroup(30909)] = 99;
        colorToken[PathAttribute.UpdateGroup(31230)] = 100;
        colorToken[PathAttribute.UpdateGroup(31311)] = 101;
        colorToken[PathAttribute.UpdateGroup(31108)] = 102;
        colorToken[PathAttribute.UpdateGroup(31121)] = 103;
        colorToken[PathAttribute.UpdateGroup(31398)] = 104;
        colorToken[PathAttribute.UpdateGroup(31328)] = 105;
        colorToken[PathAttribute.UpdateGroup(32422)] = 106;
        colorToken[PathAttribute.UpdateGroup(31029)] = 107;
        colorToken[PathAttribute.UpdateGroup(31630)] = 108;
        // A later write for 31188. It replaces 97 with 109, and 111 and 112 follow a few lines
        // below.
        colorToken[PathAttribute.UpdateGroup(31188)] = 109;
        colorToken[PathAttribute.UpdateGroup(32535)] = 110;
        colorToken[PathAttribute.UpdateGroup(31188)] = 111;
        colorToken[PathAttribute.UpdateGroup(31188)] = 112;
        colorToken[PathAttribute.UpdateGroup(30679)] = 113;
        colorToken[PathAttribute.UpdateGroup(30178)] = 114;
        colorToken[PathAttribute.UpdateGroup(30977)] = 115;
        colorToken[PathAttribute.UpdateGroup(31255)] = 116;
        colorToken[PathAttribute.UpdateGroup(31188)] = 117;
        colorToken[PathAttribute.UpdateGroup(31095)] = 118;
        colorToken[PathAttribute.UpdateGroup(31563)] = 119;
        colorToken[PathAttribute.UpdateGroup(31419)] = 120;
        colorToken[PathAttribute.UpdateGroup(31783)] = 121;
        colorToken[PathAttribute.UpdateGroup(32887)] = 122;
        colorToken[PathAttribute.UpdateGroup(31056)] = 123;
        colorToken[PathAttribute.UpdateGroup(31708)] = 124;
        // The last write for the 31188 argument in this table, so its value 125 is the one that
        // remains for that key once the method returns.
        colorToken[PathAttribute.UpdateGroup(31188)] = 125;
        colorToken[PathAttribute.UpdateGroup(33000)] = 126;
        colorToken[PathAttribute.UpdateGroup(32516)] = 127;
        colorToken[PathAttribute.UpdateGroup(30838)] = 128;
        colorToken[PathAttribute.UpdateGroup(30859)] = 129;
        colorToken[PathAttribute.UpdateGroup(30868)] = 130;
        colorToken[PathAttribute.UpdateGroup(30937)] = 131;
        colorToken[PathAttribute.UpdateGroup(30902)] = 132;
        colorToken[PathAttribute.UpdateGroup(31888)] = 133;
        colorToken[PathAttribute.UpdateGroup(30922)] = 134;
        colorToken[PathAttribute.UpdateGroup(31473)] = 135;
        colorToken[PathAttribute.UpdateGroup(32064)] = 136;
        colorToken[PathAttribute.UpdateGroup(31581)] = 137;
        colorToken[PathAttribute.UpdateGroup(31002)] = 138;
        colorToken[PathAttribute.UpdateGroup(31757)] = 139;
        // The second write for 30276 replaces the 13 set near the top. Together with the seven
        // 31188 writes collapsing into one key, this leaves the finished table with at most 216
        // entries when equal arguments give equal strings: 223 writes less six and one.
        colorToken[PathAttribute.UpdateGroup(30276)] = 140;
        colorToken[PathAttribute.UpdateGroup(31981)] = 141;
        colorToken[PathAttribute.UpdateGroup(31430)] = 142;
        colorToken[PathAttribute.UpdateGroup(31907)] = 143;
        colorToken[PathAttribute.UpdateGroup(31824)] = 144;
        colorToken[PathAttribute.UpdateGroup(31958)] = 145;
        colorToken[PathAttribute.UpdateGroup(32037)] = 146;
        colorToken[PathAttribute.UpdateGroup(31387)] = 147;
        colorToken[PathAttribute.UpdateGroup(31778)] = 148;
        colorToken[PathAttribute.UpdateGroup(31169)] = 149;
        colorToken[PathAttribute.UpdateGroup(31140)] = 150;
        colorToken[PathAttribute.UpdateGroup(31499)] = 151;
        colorToken[PathAttribute.UpdateGroup(31734)] = 152;
        colorToken[PathAttribute.UpdateGroup(31635)] = 153;
        colorToken[PathAttribute.UpdateGroup(31282)] = 154;
        colorToken[PathAttribute.UpdateGroup(31854)] = 155;
        colorToken[PathAttribute.UpdateGroup(31809)] = 156;
        colorToken[PathAttribute.UpdateGroup(31931)] = 157;
        colorToken[PathAttribute.UpdateGroup(31351)] = 158;
        colorToken[PathAttribute.UpdateGroup(32138)] = 159;
        colorToken[PathAttribute.UpdateGroup(32083)] = 160;
        colorToken[PathAttribute.UpdateGroup(32096)] = 161;
        colorToken[PathAttribute.UpdateGroup(32162)] = 162;
        colorToken[PathAttribute.UpdateGroup(32119)] = 163;
        colorToken[PathAttribute.UpdateGroup(32151)] = 164;
        colorToken[PathAttribute.UpdateGroup(31576)] = 165;
        colorToken[PathAttribute.UpdateGroup(32175)] = 166;
        colorToken[PathAttribute.UpdateGroup(32247)] = 167;
        colorToken[PathAttribute.UpdateGroup(32192)] = 168;
        colorToken[PathAttribute.UpdateGroup(32205)] = 169;
        colorToken[PathAttribute.UpdateGroup(32228)] = 170;
        colorToken[PathAttribute.UpdateGroup(32315)] = 171;
        colorToken[PathAttribute.UpdateGroup(32260)] = 172;
        colorToken[PathAttribute.UpdateGroup(32273)] = 173;
        colorToken[PathAttribute.UpdateGroup(32296)] = 174;
        colorToken[PathAttribute.UpdateGroup(31802)] = 175;
        colorToken[PathAttribute.UpdateGroup(32328)] = 176;
        colorToken[PathAttribute.UpdateGroup(32396)] = 177;
        colorToken[PathAttribute.UpdateGroup(32341)] = 178;
        colorToken[PathAttribute.UpdateGroup(32354)] = 179;
        colorToken[PathAttribute.UpdateGroup(32409)] = 180;
        colorToken[PathAttribute.UpdateGroup(32377)] = 181;
        colorToken[PathAttribute.UpdateGroup(32020)] = 182;
        colorToken[PathAttribute.UpdateGroup(31617)] = 183;
        colorToken[PathAttribute.UpdateGroup(32490)] = 184;
        colorToken[PathAttribute.UpdateGroup(32435)] = 185;
        colorToken[PathAttribute.UpdateGroup(32448)] = 186;
        colorToken[PathAttribute.UpdateGroup(32471)] = 187;
        colorToken[PathAttribute.UpdateGroup(32503)] = 188;
        colorToken[PathAttribute.UpdateGroup(31843)] = 189;
        colorToken[PathAttribute.UpdateGroup(31713)] = 190;
        colorToken[PathAttribute.UpdateGroup(32603)] = 191;
        colorToken[PathAttribute.UpdateGroup(32548)] = 192;
        colorToken[PathAttribute.UpdateGroup(32561)] = 193;
        colorToken[PathAttribute.UpdateGroup(32627)] = 194;
        colorToken[PathAttribute.UpdateGroup(32584)] = 195;
        colorToken[PathAttribute.UpdateGroup(32616)] = 196;
        colorToken[PathAttribute.UpdateGroup(31660)] = 197;
        colorToken[PathAttribute.UpdateGroup(32640)] = 198;
        colorToken[PathAttribute.UpdateGroup(32712)] = 199;
        colorToken[PathAttribute.UpdateGroup(32657)] = 200;
        colorToken[PathAttribute.UpdateGroup(32670)] = 201;
        colorToken[PathAttribute.UpdateGroup(32693)] = 202;
        colorToken[PathAttribute.UpdateGroup(32780)] = 203;
        colorToken[PathAttribute.UpdateGroup(32725)] = 204;
        colorToken[PathAttribute.UpdateGroup(32738)] = 205;
        colorToken[PathAttribute.UpdateGroup(32761)] = 206;
        colorToken[PathAttribute.UpdateGroup(32013)] = 207;
        colorToken[PathAttribute.UpdateGroup(32793)] = 208;
        colorToken[PathAttribute.UpdateGroup(32861)] = 209;
        colorToken[PathAttribute.UpdateGroup(32806)] = 210;
        colorToken[PathAttribute.UpdateGroup(32819)] = 211;
        colorToken[PathAttribute.UpdateGroup(32874)] = 212;
        colorToken[PathAttribute.UpdateGroup(32842)] = 213;
        colorToken[PathAttribute.UpdateGroup(31875)] = 214;
        colorToken[PathAttribute.UpdateGroup(31695)] = 215;
        colorToken[PathAttribute.UpdateGroup(32955)] = 216;
        colorToken[PathAttribute.UpdateGroup(32900)] = 217;
        colorToken[PathAttribute.UpdateGroup(32913)] = 218;
        colorToken[PathAttribute.UpdateGroup(32936)] = 219;
        colorToken[PathAttribute.UpdateGroup(32968)] = 220;
        colorToken[PathAttribute.UpdateGroup(31920)] = 221;
        // The final write gives the highest value, 222. Afterwards the stored values lie between 0
        // and 222, with gaps only where a later write replaced an earlier one, such as 13, 95 and
        // 97.
        colorToken[PathAttribute.UpdateGroup(32981)] = 222;
    }
    /// <summary>
    /// Builds lastName by the same steps and in the same order that SortDisk uses for colorToken,
    /// and replaces any earlier table instead of adding to it. The two lists of writes currently
    /// match line for line, so an edit to one leaves the tables different unless the same edit is
    /// made in the other. Calling one of these methods never fills the other field.
    /// </summary>
    private static void ListPartition()
    {
        // As in SortDisk, the new dictionary is stored in lastName before any entry is added. An
        // exception from UpdateGroup, or a null key that makes the indexer throw
        // ArgumentNullException, leaves lastName holding only the entries written before the
        // failing line.
        lastName = new Dictionary<string, int>();
        // Values follow write order starting at 0, so this first entry gets 0 and every later one
        // gets the count of writes above it. Keys compare with the default ordinal, case-sensitive
        // string comparer.
        lastName[PathAttribute.UpdateGroup(30069)] = 0;
        lastName[PathAttribute.UpdateGroup(30080)] = 1;
        lastName[PathAttribute.UpdateGroup(30093)] = 2;
        lastName[PathAttribute.UpdateGroup(30110)] = 3;
        lastName[PathAttribute.UpdateGroup(30131)] = 4;
        lastName[PathAttribute.UpdateGroup(30144)] = 5;
        lastName[PathAttribute.UpdateGroup(30159)] = 6;
        lastName[PathAttribute.UpdateGroup(30954)] = 7;
        lastName[PathAttribute.UpdateGroup(30199)] = 8;
        lastName[PathAttribute.UpdateGroup(30218)] = 9;
        lastName[PathAttribute.UpdateGroup(30239)] = 10;
        lastName[PathAttribute.UpdateGroup(30256)] = 11;
        lastName[PathAttribute.UpdateGroup(30265)] = 12;
        // Under equal strings for equal arguments, this 13 is replaced by the value 140 written
        // for 30276 further down, so a lookup of this key returns 140.
        lastName[PathAttribute.UpdateGroup(30276)] = 13;
        lastName[PathAttribute.UpdateGroup(30289)] = 14;
        lastName[PathAttribute.UpdateGroup(30302)] = 15;
        lastName[PathAttribute.UpdateGroup(30313)] = 16;
        lastName[PathAttribute.UpdateGroup(30322)] = 17;
        lastName[PathAttribute.UpdateGroup(30329)] = 18;
        lastName[PathAttribute.UpdateGroup(30336)] = 19;
        lastName[PathAttribute.UpdateGroup(30347)] = 20;
        lastName[PathAttribute.UpdateGroup(30356)] = 21;
        lastName[PathAttribute.UpdateGroup(30365)] = 22;
        lastName[PathAttribute.UpdateGroup(30372)] = 23;
        lastName[PathAttribute.UpdateGroup(30383)] = 24;
        lastName[PathAttribute.UpdateGroup(30394)] = 25;
        lastName[PathAttribute.UpdateGroup(30403)] = 26;
        lastName[PathAttribute.UpdateGroup(30414)] = 27;
        lastName[PathAttribute.UpdateGroup(30433)] = 28;
        lastName[PathAttribute.UpdateGroup(30442)] = 29;
        lastName[PathAttribute.UpdateGroup(30453)] = 30;
        lastName[PathAttribute.UpdateGroup(30468)] = 31;
        lastName[PathAttribute.UpdateGroup(30485)] = 32;
        lastName[PathAttribute.UpdateGroup(30490)] = 33;
        lastName[PathAttribute.UpdateGroup(30493)] = 34;
        lastName[PathAttribute.UpdateGroup(30496)] = 35;
        lastName[PathAttribute.UpdateGroup(30499)] = 36;
        lastName[PathAttribute.UpdateGroup(30502)] = 37;
        lastName[PathAttribute.UpdateGroup(30505)] = 38;
        lastName[PathAttribute.UpdateGroup(30508)] = 39;
        lastName[PathAttribute.UpdateGroup(30511)] = 40;
        lastName[PathAttribute.UpdateGroup(30514)] = 41;
        lastName[PathAttribute.UpdateGroup(30517)] = 42;
        lastName[PathAttribute.UpdateGroup(30520)] = 43;
        lastName[PathAttribute.UpdateGroup(30523)] = 44;
        lastName[PathAttribute.UpdateGroup(30526)] = 45;
        lastName[PathAttribute.UpdateGroup(30529)] = 46;
        lastName[PathAttribute.UpdateGroup(30532)] = 47;
        lastName[PathAttribute.UpdateGroup(30535)] = 48;
        lastName[PathAttribute.UpdateGroup(30538)] = 49;
        lastName[PathAttribute.UpdateGroup(30541)] = 50;
        lastName[PathAttribute.UpdateGroup(30544)] = 51;
        lastName[PathAttribute.UpdateGroup(30547)] = 52;
        lastName[PathAttribute.UpdateGroup(30550)] = 53;
        lastName[PathAttribute.UpdateGroup(30553)] = 54;
        lastName[PathAttribute.UpdateGroup(30556)] = 55;
        lastName[PathAttribute.UpdateGroup(30559)] = 56;
        lastName[PathAttribute.UpdateGroup(30562)] = 57;
        lastName[PathAttribute.UpdateGroup(30565)] = 58;
        lastName[PathAttribute.UpdateGroup(30568)] = 59;
        lastName[PathAttribute.UpdateGroup(30591)] = 60;
        lastName[PathAttribute.UpdateGroup(30610)] = 61;
        lastName[PathAttribute.UpdateGroup(30635)] = 62;
        lastName[PathAttribute.UpdateGroup(30658)] = 63;
        // As in the other table, arguments such as 31376 here, 28812 for 68 and 29210 for 71 break
        // ascending order. That has no effect on values, which come only from each line's
        // position.
        lastName[PathAttribute.UpdateGroup(31376)] = 64;
        lastName[PathAttribute.UpdateGroup(30698)] = 65;
        lastName[PathAttribute.UpdateGroup(30701)] = 66;
        lastName[PathAttribute.UpdateGroup(30704)] = 67;
        lastName[PathAttribute.UpdateGroup(28812)] = 68;
        lastName[PathAttribute.UpdateGroup(30707)] = 69;
        lastName[PathAttribute.UpdateGroup(30710)] = 70;
        lastName[PathAttribute.UpdateGroup(29210)] = 71;
        lastName[PathAttribute.UpdateGroup(30713)] = 72;
        lastName[PathAttribute.UpdateGroup(30716)] = 73;
        lastName[PathAttribute.UpdateGroup(30719)] = 74;
        lastName[PathAttribute.UpdateGroup(30722)] = 75;
        lastName[PathAttribute.UpdateGroup(30725)] = 76;
        lastName[PathAttribute.UpdateGroup(30728)] = 77;
        lastName[PathAttribute.UpdateGroup(30731)] = 78;
        lastName[PathAttribute.UpdateGroup(30734)] = 79;
        lastName[PathAttribute.UpdateGroup(30737)] = 80;
        lastName[PathAttribute.UpdateGroup(30740)] = 81;
        lastName[PathAttribute.UpdateGroup(30743)] = 82;
        lastName[PathAttribute.UpdateGroup(30746)] = 83;
        lastName[PathAttribute.UpdateGroup(30749)] = 84;
        lastName[PathAttribute.UpdateGroup(30752)] = 85;
        lastName[PathAttribute.UpdateGroup(30755)] = 86;
        lastName[PathAttribute.UpdateGroup(30758)] = 87;
        lastName[PathAttribute.UpdateGroup(30761)] = 88;
        lastName[PathAttribute.UpdateGroup(30764)] = 89;
        lastName[PathAttribute.UpdateGroup(30767)] = 90;
        lastName[PathAttribute.UpdateGroup(30770)] = 91;
        lastName[PathAttribute.UpdateGroup(30789)] = 92;
        lastName[PathAttribute.UpdateGroup(30796)] = 93;
        lastName[PathAttribute.UpdateGroup(30817)] = 94;
        // The first of seven writes for 31188. Each later one replaces it, ending at 125, so 95,
        // 97, 109, 111, 112 and 117 are not left in lastName for that key.
        lastName[PathAttribute.UpdateGroup(31188)] = 95;
        lastName[PathAttribute.UpdateGroup(37162)] = 96;
        lastName[PathAttribute.UpdateGroup(31188)] = 97;
        lastName[PathAttribute.UpdateGroup(31201)] = 98;
        lastName[PathAttribute.UpdateGroup(30909)] = 99;
        lastName[PathAttribute.UpdateGroup(31230)] = 100;
        lastName[PathAttribute.UpdateGroup(31311)] = 101;
        lastName[PathAttribute.UpdateGroup(31108)] = 102;
        lastName[PathAttribute.UpdateGroup(31121)] = 103;
        lastName[PathAttribute.UpdateGroup(31398)] = 104;
        lastName[PathAttribute.UpdateGroup(31328)] = 105;
        lastName[PathAttribute.UpdateGroup(32422)] = 106;
        lastName[PathAttribute.UpdateGroup(31029)] = 107;
        lastName[PathAttribute.UpdateGroup(31630)] = 108;
        // A middle write for 31188. Its value 109 replaces 97 and is replaced by 111 two lines
        // below.
        lastName[PathAttribute.UpdateGroup(31188)] = 109;
        lastName[PathAttribute.UpdateGroup(32535)] = 110;
        lastName[PathAttribute.UpdateGroup(31188)] = 111;
        lastName[PathAttribute.UpdateGroup(31188)] = 112;
        lastName[PathAttribute.UpdateGroup(30679)] = 113;
        lastName[PathAttribute.UpdateGroup(30178)] = 114;
        lastName[PathAttribute.UpdateGroup(30977)] = 115;
        lastName[PathAttribute.UpdateGroup(31255)] = 116;
        lastName[PathAttribute.UpdateGroup(31188)] = 117;
        lastName[PathAttribute.UpdateGroup(31095)] = 118;
        lastName[PathAttribute.UpdateGroup(31563)] = 119;
        lastName[PathAttribute.UpdateGroup(31419)] = 120;
        lastName[PathAttribute.UpdateGroup(31783)] = 121;
        lastName[PathAttribute.UpdateGroup(32887)] = 122;
        lastName[PathAttribute.UpdateGroup(31056)] = 123;
        lastName[PathAttribute.UpdateGroup(31708)] = 124;
        // The last write for 31188, so 125 is the value that stays in lastName for that key.
        lastName[PathAttribute.UpdateGroup(31188)] = 125;
        lastName[PathAttribute.UpdateGroup(33000)] = 126;
        lastName[PathAttribute.UpdateGroup(32516)] = 127;
        lastName[PathAttribute.UpdateGroup(30838)] = 128;
        lastName[PathAttribute.UpdateGroup(30859)] = 129;
        lastName[PathAttribute.UpdateGroup(30868)] = 130;
        lastName[PathAttribute.UpdateGroup(30937)] = 131;
        lastName[PathAttribute.UpdateGroup(30902)] = 132;
        lastName[PathAttribute.UpdateGroup(31888)] = 133;
        lastName[PathAttribute.UpdateGroup(30922)] = 134;
        lastName[PathAttribute.UpdateGroup(31473)] = 135;
        lastName[PathAttribute.UpdateGroup(32064)] = 136;
        lastName[PathAttribute.UpdateGroup(31581)] = 137;
        lastName[PathAttribute.UpdateGroup(31002)] = 138;
        lastName[PathAttribute.UpdateGroup(31757)] = 139;
        // The second write for 30276 replaces the 13 written near the top of this method, matching
        // what SortDisk leaves in colorToken for the same argument.
        lastName[PathAttribute.UpdateGroup(30276)] = 140;
        lastName[PathAttribute.UpdateGroup(31981)] = 141;
        lastName[PathAttribute.UpdateGroup(31430)] = 142;
        lastName[PathAttribute.UpdateGroup(31907)] = 143;
        lastName[PathAttribute.UpdateGroup(31824)] = 144;
        lastName[PathAttribute.UpdateGroup(31958)] = 145;
        lastName[PathAttribute.UpdateGroup(32037)] = 146;
        lastName[PathAttribute.UpdateGroup(31387)] = 147;
        lastName[PathAttribute.UpdateGroup(31778)] = 148;
        lastName[PathAttribute.UpdateGroup(31169)] = 149;
        lastName[PathAttribute.UpdateGroup(31140)] = 150;
        lastName[PathAttribute.UpdateGroup(31499)] = 151;
        lastName[PathAttribute.UpdateGroup(31734)] = 152;
        lastName[PathAttribute.UpdateGroup(31635)] = 153;
        lastName[PathAttribute.UpdateGroup(31282)] = 154;
        lastName[PathAttribute.UpdateGroup(31854)] = 155;
        lastName[PathAttribute.UpdateGroup(31809)] = 156;
        lastName[PathAttribute.UpdateGroup(31931)] = 157;
        lastName[PathAttribute.UpdateGroup(31351)] = 158;
        lastName[PathAttribute.UpdateGroup(32138)] = 159;
        lastName[PathAttribute.UpdateGroup(32083)] = 160;
        lastName[PathAttribute.UpdateGroup(32096)] = 161;
        lastName[PathAttribute.UpdateGroup(32162)] = 162;
        lastName[PathAttribute.UpdateGroup(32119)] = 163;
        lastName[PathAttribute.UpdateGroup(32151)] = 164;
        lastName[PathAttribute.UpdateGroup(31576)] = 165;
        lastName[PathAttribute.UpdateGroup(32175)] = 166;
        lastName[PathAttribute.UpdateGroup(32247)] = 167;
        lastName[PathAttribute.UpdateGroup(32192)] = 168;
        lastName[PathAttribute.UpdateGroup(32205)] = 169;
        lastName[PathAttribute.UpdateGroup(32228)] = 170;
        lastName[PathAttribute.UpdateGroup(32315)] = 171;
        lastName[PathAttribute.UpdateGroup(32260)] = 172;
        lastName[PathAttribute.UpdateGroup(32273)] = 173;
        lastName[PathAttribute.UpdateGroup(32296)] = 174;
        lastName[PathAttribute.UpdateGroup(31802)] = 175;
        lastName[PathAttribute.UpdateGroup(32328)] = 176;
        lastName[PathAttribute.UpdateGroup(32396)] = 177;
        lastName[PathAttribute.UpdateGroup(32341)] = 178;
        lastName[PathAttribute.UpdateGroup(32354)] = 179;
        lastName[PathAttribute.UpdateGroup(32409)] = 180;
        lastName[PathAttribute.UpdateGroup(32377)] = 181;
        lastName[PathAttribute.UpdateGroup(32020)] = 182;
        lastName[PathAttribute.UpdateGroup(31617)] = 183;
        lastName[PathAttribute.UpdateGroup(32490)] = 184;
        lastName[PathAttribute.UpdateGroup(32435)] = 185;
        lastName[PathAttribute.UpdateGroup(32448)] = 186;
        lastName[PathAttribute.UpdateGroup(32471)] = 187;
        lastName[PathAttribute.UpdateGroup(32503)] = 188;
        lastName[PathAttribute.UpdateGroup(31843)] = 189;
        lastName[PathAttribute.UpdateGroup(31713)] = 190;
        lastName[PathAttribute.UpdateGroup(32603)] = 191;
        lastName[PathAttribute.UpdateGroup(32548)] = 192;
        lastName[PathAttribute.UpdateGroup(32561)] = 193;
        lastName[PathAttribute.UpdateGroup(32627)] = 194;
        lastName[PathAttribute.UpdateGroup(32584)] = 195;
        lastName[PathAttribute.UpdateGroup(32616)] = 196;
        lastName[PathAttribute.UpdateGroup(31660)] = 197;
        lastName[PathAttribute.UpdateGroup(32640)] = 198;
        lastName[PathAttribute.UpdateGroup(32712)] = 199;
        lastName[PathAttribute.UpdateGroup(32657)] = 200;
        lastName[PathAttribute.UpdateGroup(32670)] = 201;
        lastName[PathAttribute.UpdateGroup(32693)] = 202;
        lastName[PathAttribute.UpdateGroup(32780)] = 203;
        lastName[PathAttribute.UpdateGroup(32725)] = 204;
        lastName[PathAttribute.UpdateGroup(32738)] = 205;
        lastName[PathAttribute.UpdateGroup(32761)] = 206;
        lastName[PathAttribute.UpdateGroup(32013)] = 207;
        lastName[PathAttribute.UpdateGroup(32793)] = 208;
        lastName[PathAttribute.UpdateGroup(32861)] = 209;
        lastName[PathAttribute.UpdateGroup(32806)] = 210;
        lastName[PathAttribute.UpdateGroup(32819)] = 211;
        lastName[PathAttribute.UpdateGroup(32874)] = 212;
        lastName[PathAttribute.UpdateGroup(32842)] = 213;
        lastName[PathAttribute.UpdateGroup(31875)] = 214;
        lastName[PathAttribute.UpdateGroup(31695)] = 215;
        lastName[PathAttribute.UpdateGroup(32955)] = 216;
        lastName[PathAttribute.UpdateGroup(32900)] = 217;
        lastName[PathAttribute.UpdateGroup(32913)] = 218;
        lastName[PathAttribute.UpdateGroup(32936)] = 219;
        lastName[PathAttribute.UpdateGroup(32968)] = 220;
        lastName[PathAttribute.UpdateGroup(31920)] = 221;
        // This is write number 223 and gives value 222. With the repeated arguments collapsing,
        // lastName ends with at most 216 entries, the same count and contents as colorToken when
        // equal arguments give equal strings.
        lastName[PathAttribute.UpdateGroup(32981)] = 222;
    }
    }
}
