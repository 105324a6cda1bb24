/*
 * Builds a lookup from strings to integer positions and stores it in the static field
 * outputPosition, replacing whatever map that field held before. Each key is a string returned at
 * run time by ProjectOptions.HideConnection for an integer id. Each value is the statement's place
 * in the list, counting from 0 to 222 in source order. Entries are written through the indexer, so
 * a key produced more than once keeps the last value written to it and no error is raised. Any
 * read of outputPosition finds these entries only once OpenClient has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// The method is private and static, so it runs without an instance and can be called only
        /// from inside OutlineProvider. It takes no input and returns nothing, and its only effect
        /// is the new value of outputPosition. Calling it again builds a fresh dictionary and makes
        /// another 223 calls to HideConnection instead of adding to the old map.
        /// </summary>
        private static void OpenClient()
        {
            // A new instance is created on every call rather than clearing the old one, so a
            // caller that kept a reference to an earlier map goes on reading that earlier map. The
            // default string comparer is used, which matches keys by exact, case-sensitive ordinal
            // content. The field points at this new map before any entries go in.
            outputPosition = new Dictionary<string, int>();
            // The indexer setter adds a missing key or replaces the value of an existing one, and
            // unlike Add it does not throw on a repeat. It does throw ArgumentNullException if
            // HideConnection returns null. In that case the fill stops, and outputPosition is left
            // pointing at the partly filled map.
            outputPosition[ProjectOptions.HideConnection(30069)] = 0;
            outputPosition[ProjectOptions.HideConnection(30080)] = 1;
            outputPosition[ProjectOptions.HideConnection(30093)] = 2;
            outputPosition[ProjectOptions.HideConnection(30110)] = 3;
            outputPosition[ProjectOptions.HideConnection(30131)] = 4;
            outputPosition[ProjectOptions.HideConnection(30144)] = 5;
            outputPosition[ProjectOptions.HideConnection(30159)] = 6;
            // The values rise by one per statement even where the ids do not, as here, where the
            // id breaks out of the ascending run. A key's position comes from where its statement
            // sits in the list, not from its id.
            outputPosition[ProjectOptions.HideConnection(30954)] = 7;
            outputPosition[ProjectOptions.HideConnection(30199)] = 8;
            outputPosition[ProjectOptions.HideConnection(30218)] = 9;
            outputPosition[ProjectOptions.HideConnection(30239)] = 10;
            outputPosition[ProjectOptions.HideConnection(30256)] = 11;
            outputPosition[ProjectOptions.HideConnection(30265)] = 12;
            outputPosition[ProjectOptions.HideConnection(30276)] = 13;
            outputPosition[ProjectOptions.HideConnection(30289)] = 14;
            outputPosition[ProjectOptions.HideConnection(30302)] = 15;
            outputPosition[ProjectOptions.HideConnection(30313)] = 16;
            outputPosition[ProjectOptions.HideConnection(30322)] = 17;
            outputPosition[ProjectOptions.HideConnection(30329)] = 18;
            outputPosition[ProjectOptions.HideConnection(30336)] = 19;
            outputPosition[ProjectOptions.HideConnection(30347)] = 20;
            outputPosition[ProjectOptions.HideConnection(30356)] = 21;
            outputPosition[ProjectOptions.HideConnection(30365)] = 22;
            outputPosition[ProjectOptions.HideConnection(30372)] = 23;
            outputPosition[ProjectOptions.HideConnection(30383)] = 24;
            outputPosition[ProjectOptions.HideConnection(30394)] = 25;
            outputPosition[ProjectOptions.HideConnection(30403)] = 26;
            outputPosition[ProjectOptions.HideConnection(30414)] = 27;
            outputPosition[ProjectOptions.HideConnection(30433)] = 28;
            outputPosition[ProjectOptions.HideConnection(30442)] = 29;
            outputPosition[ProjectOptions.HideConnection(30453)] = 30;
            outputPosition[ProjectOptions.HideConnection(30468)] = 31;
            outputPosition[ProjectOptions.HideConnection(30485)] = 32;
            outputPosition[ProjectOptions.HideConnection(30490)] = 33;
            // Every position is a literal constant. Inserting or removing a statement anywhere
            // means renumbering every value after it by hand, or later keys will map to numbers
            // shifted by one.
            outputPosition[ProjectOptions.HideConnection(30493)] = 34;
            outputPosition[ProjectOptions.HideConnection(30496)] = 35;
            outputPosition[ProjectOptions.HideConnection(30499)] = 36;
            outputPosition[ProjectOptions.HideConnection(30502)] = 37;
            outputPosition[ProjectOptions.HideConnection(30505)] = 38;
            outputPosition[ProjectOptions.HideConnection(30508)] = 39;
            outputPosition[ProjectOptions.HideConnection(30511)] = 40;
            outputPosition[ProjectOptions.HideConnection(30514)] = 41;
            outputPosition[ProjectOptions.HideConnection(30517)] = 42;
            outputPosition[ProjectOptions.HideConnection(30520)] = 43;
            outputPosition[ProjectOptions.HideConnection(30523)] = 44;
            outputPosition[ProjectOptions.HideConnection(30526)] = 45;
            outputPosition[ProjectOptions.HideConnection(30529)] = 46;
            outputPosition[ProjectOptions.HideConnection(30532)] = 47;
            outputPosition[ProjectOptions.HideConnection(30535)] = 48;
            outputPosition[ProjectOptions.HideConnection(30538)] = 49;
            outputPosition[ProjectOptions.HideConnection(30541)] = 50;
            outputPosition[ProjectOptions.HideConnection(30544)] = 51;
            outputPosition[ProjectOptions.HideConnection(30547)] = 52;
            outputPosition[ProjectOptions.HideConnection(30550)] = 53;
            outputPosition[ProjectOptions.HideConnection(30553)] = 54;
            outputPosition[ProjectOptions.HideConnection(30556)] = 55;
            outputPosition[ProjectOptions.HideConnection(30559)] = 56;
            outputPosition[ProjectOptions.HideConnection(30562)] = 57;
            outputPosition[ProjectOptions.HideConnection(30565)] = 58;
            outputPosition[ProjectOptions.HideConnection(30568)] = 59;
            outputPosition[ProjectOptions.HideConnection(30591)] = 60;
            outputPosition[ProjectOptions.HideConnection(30610)] = 61;
            outputPosition[ProjectOptions.HideConnection(30635)] = 62;
            outputPosition[ProjectOptions.HideConnection(30658)] = 63;
            outputPosition[ProjectOptions.HideConnection(31376)] = 64;
            outputPosition[ProjectOptions.HideConnection(30698)] = 65;
            outputPosition[ProjectOptions.HideConnection(30701)] = 66;
            outputPosition[ProjectOptions.HideConnection(30704)] = 67;
            // This id is lower than all of its neighbours, yet it still gets 68 simply because
            // this is the 69th assignment.
            outputPosition[ProjectOptions.HideConnection(28812)] = 68;
            outputPosition[ProjectOptions.HideConnection(30707)] = 69;
            outputPosition[ProjectOptions.HideConnection(30710)] = 70;
            outputPosition[ProjectOptions.HideConnection(29210)] = 71;
            outputPosition[ProjectOptions.HideConnection(30713)] = 72;
            outputPosition[ProjectOptions.HideConnection(30716)] = 73;
            outputPosition[ProjectOptions.HideConnection(30719)] = 74;
            outputPosition[ProjectOptions.HideConnection(30722)] = 75;
            outputPosition[ProjectOptions.HideConnection(30725)] = 76;
            outputPosition[ProjectOptions.HideConnection(30728)] = 77;
            outputPosition[ProjectOptions.HideConnection(30731)] = 78;
            outputPosition[ProjectOptions.HideConnection(30734)] = 79;
            outputPosition[ProjectOptions.HideConnection(30737)] = 80;
            outputPosition[ProjectOptions.HideConnection(30740)] = 81;
            outputPosition[ProjectOptions.HideConnection(30743)] = 82;
            outputPosition[ProjectOptions.HideConnection(30746)] = 83;
            outputPosition[ProjectOptions.HideConnection(30749)] = 84;
            outputPosition[ProjectOptions.HideConnection(30752)] = 85;
            outputPosition[ProjectOptions.HideConnection(30755)] = 86;
            outputPosition[ProjectOptions.HideConnection(30758)] = 87;
            outputPosition[ProjectOptions.HideConnection(30761)] = 88;
            outputPosition[ProjectOptions.HideConnection(30764)] = 89;
            outputPosition[ProjectOptions.HideConnection(30767)] = 90;
            outputPosition[ProjectOptions.HideConnection(30770)] = 91;
            outputPosition[ProjectOptions.HideConnection(30789)] = 92;
            outputPosition[ProjectOptions.HideConnection(30796)] = 93;
            outputPosition[ProjectOptions.HideConnection(30817)] = 94;
            // This is the first of seven assignments that pass 31188, with the values 95, 97, 109,
            // 111, 112, 117 and 125. If HideConnection returns the same string for the same id,
            // each later write replaces the one before it. The key then ends up mapped to 125, and
            // none of the earlier six numbers can be reached through any key.
            outputPosition[ProjectOptions.HideConnection(31188)] = 95;
            // Value 96 belongs to a separate id, so the writes for 31188 on either side of it do
            // not affect it.
            outputPosition[ProjectOptions.HideConnection(37162)] = 96;
            // This is the second write for 31188, and it replaces 95 with 97 under the same key.
            // Tracing onward, the later repeats change that entry to 109, then 111, 112, 117 and
            // finally 125.
            outputPosition[ProjectOptions.HideConnection(31188)] = 97;
            outputPosition[ProjectOptions.HideConnection(31201)] = 98;
            outputPosition[ProjectOptions.HideConnection(30909)] = 99;
            outputPosition[ProjectOptions.HideConnection(31230)] = 100;
            outputPosition[ProjectOptions.HideConnection(31311)] = 101;
            outputPosition[ProjectOptions.HideConnection(31108)] = 102;
            outputPosition[ProjectOptions.HideConnection(31121)] = 103;
            outputPosition[ProjectOptions.HideConnection(31398)] = 104;
            outputPosition[ProjectOptions.HideConnection(31328)] = 105;
            outputPosition[ProjectOptions.HideConnection(32422)] = 106;
            outputPosition[ProjectOptions.HideConnection(31029)] = 107;
            outputPosition[ProjectOptions.HideConnection(31630)] = 108;
            // This repeat of 31188 changes the entry from 97 to 109.
            outputPosition[ProjectOptions.HideConnection(31188)] = 109;
            outputPosition[ProjectOptions.HideConnection(32535)] = 110;
            // This repeat of 31188 changes the entry from 109 to 111.
            outputPosition[ProjectOptions.HideConnection(31188)] = 111;
            // This repeat of 31188 changes the entry from 111 to 112.
            outputPosition[ProjectOptions.HideConnection(31188)] = 112;
            outputPosition[ProjectOptions.HideConnection(30679)] = 113;
            outputPosition[ProjectOptions.HideConnection(30178)] = 114;
            outputPosition[ProjectOptions.HideConnection(30977)] = 115;
            outputPosition[ProjectOptions.HideConnection(31255)] = 116;
            // This repeat of 31188 changes the entry from 112 to 117.
            outputPosition[ProjectOptions.HideConnection(31188)] = 117;
            outputPosition[ProjectOptions.HideConnection(31095)] = 118;
            outputPosition[ProjectOptions.HideConnection(31563)] = 119;
            outputPosition[ProjectOptions.HideConnection(31419)] = 120;
            outputPosition[ProjectOptions.HideConnection(31783)] = 121;
            outputPosition[ProjectOptions.HideConnection(32887)] = 122;
            outputPosition[ProjectOptions.HideConnection(31056)] = 123;
            outputPosition[ProjectOptions.HideConnection(31708)] = 124;
            // This is the last write for 31188, so the entry settles at 125 and still holds it
            // when the method returns.
            outputPosition[ProjectOptions.HideConnection(31188)] = 125;
            outputPosition[ProjectOptions.HideConnection(33000)] = 126;
            outputPosition[ProjectOptions.HideConnection(32516)] = 127;
            outputPosition[ProjectOptions.HideConnection(30838)] = 128;
            outputPosition[ProjectOptions.HideConnection(30859)] = 129;
            outputPosition[ProjectOptions.HideConnection(30868)] = 130;
            outputPosition[ProjectOptions.HideConnection(30937)] = 131;
            outputPosition[ProjectOptions.HideConnection(30902)] = 132;
            outputPosition[ProjectOptions.HideConnection(31888)] = 133;
            outputPosition[ProjectOptions.HideConnection(30922)] = 134;
            outputPosition[ProjectOptions.HideConnection(31473)] = 135;
            outputPosition[ProjectOptions.HideConnection(32064)] = 136;
            outputPosition[ProjectOptions.HideConnection(31581)] = 137;
            outputPosition[ProjectOptions.HideConnection(31002)] = 138;
            outputPosition[ProjectOptions.HideConnection(31757)] = 139;
            // The id 30276 was already used for value 13 near the top. Repeating it here replaces
            // 13 with 140 under the same key, so 13 no longer appears as a value in the finished
            // map.
            outputPosition[ProjectOptions.HideConnection(30276)] = 140;
            outputPosition[ProjectOptions.HideConnection(31981)] = 141;
            outputPosition[ProjectOptions.HideConnection(31430)] = 142;
            outputPosition[ProjectOptions.HideConnection(31907)] = 143;
            outputPosition[ProjectOptions.HideConnection(31824)] = 144;
            outputPosition[ProjectOptions.HideConnection(31958)] = 145;
            outputPosition[ProjectOptions.HideConnection(32037)] = 146;
            outputPosition[ProjectOptions.HideConnection(31387)] = 147;
            outputPosition[ProjectOptions.HideConnection(31778)] = 148;
            outputPosition[ProjectOptions.HideConnection(31169)] = 149;
            outputPosition[ProjectOptions.HideConnection(31140)] = 150;
            outputPosition[ProjectOptions.HideConnection(31499)] = 151;
            outputPosition[ProjectOptions.HideConnection(31734)] = 152;
            outputPosition[ProjectOptions.HideConnection(31635)] = 153;
            outputPosition[ProjectOptions.HideConnection(31282)] = 154;
            outputPosition[ProjectOptions.HideConnection(31854)] = 155;
            outputPosition[ProjectOptions.HideConnection(31809)] = 156;
            outputPosition[ProjectOptions.HideConnection(31931)] = 157;
            outputPosition[ProjectOptions.HideConnection(31351)] = 158;
            // Reordering statements in this tail changes which number a key receives, even though
            // the set of keys stays the same.
            outputPosition[ProjectOptions.HideConnection(32138)] = 159;
            outputPosition[ProjectOptions.HideConnection(32083)] = 160;
            outputPosition[ProjectOptions.HideConnection(32096)] = 161;
            outputPosition[ProjectOptions.HideConnection(32162)] = 162;
            outputPosition[ProjectOptions.HideConnection(32119)] = 163;
            outputPosition[ProjectOptions.HideConnection(32151)] = 164;
            outputPosition[ProjectOptions.HideConnection(31576)] = 165;
            outputPosition[ProjectOptions.HideConnection(32175)] = 166;
            outputPosition[ProjectOptions.HideConnection(32247)] = 167;
            outputPosition[ProjectOptions.HideConnection(32192)] = 168;
            outputPosition[ProjectOptions.HideConnection(32205)] = 169;
            outputPosition[ProjectOptions.HideConnection(32228)] = 170;
            outputPosition[ProjectOptions.HideConnection(32315)] = 171;
            outputPosition[ProjectOptions.HideConnection(32260)] = 172;
            outputPosition[ProjectOptions.HideConnection(32273)] = 173;
            outputPosition[ProjectOptions.HideConnection(32296)] = 174;
            outputPosition[ProjectOptions.HideConnection(31802)] = 175;
            outputPosition[ProjectOptions.HideConnection(32328)] = 176;
            outputPosition[ProjectOptions.HideConnection(32396)] = 177;
            outputPosition[ProjectOptions.HideConnection(32341)] = 178;
            outputPosition[ProjectOptions.HideConnection(32354)] = 179;
            outputPosition[ProjectOptions.HideConnection(32409)] = 180;
            outputPosition[ProjectOptions.HideConnection(32377)] = 181;
            outputPosition[ProjectOptions.HideConnection(32020)] = 182;
            outputPosition[ProjectOptions.HideConnection(31617)] = 183;
            outputPosition[ProjectOptions.HideConnection(32490)] = 184;
            outputPosition[ProjectOptions.HideConnection(32435)] = 185;
            outputPosition[ProjectOptions.HideConnection(32448)] = 186;
            outputPosition[ProjectOptions.HideConnection(32471)] = 187;
            outputPosition[ProjectOptions.HideConnection(32503)] = 188;
            outputPosition[ProjectOptions.HideConnection(31843)] = 189;
            outputPosition[ProjectOptions.HideConnection(31713)] = 190;
            outputPosition[ProjectOptions.HideConnection(32603)] = 191;
            outputPosition[ProjectOptions.HideConnection(32548)] = 192;
            outputPosition[ProjectOptions.HideConnection(32561)] = 193;
            outputPosition[ProjectOptions.HideConnection(32627)] = 194;
            outputPosition[ProjectOptions.HideConnection(32584)] = 195;
            outputPosition[ProjectOptions.HideConnection(32616)] = 196;
            outputPosition[ProjectOptions.HideConnection(31660)] = 197;
            outputPosition[ProjectOptions.HideConnection(32640)] = 198;
            outputPosition[ProjectOptions.HideConnection(32712)] = 199;
            outputPosition[ProjectOptions.HideConnection(32657)] = 200;
            outputPosition[ProjectOptions.HideConnection(32670)] = 201;
            outputPosition[ProjectOptions.HideConnection(32693)] = 202;
            outputPosition[ProjectOptions.HideConnection(32780)] = 203;
            outputPosition[ProjectOptions.HideConnection(32725)] = 204;
            outputPosition[ProjectOptions.HideConnection(32738)] = 205;
            outputPosition[ProjectOptions.HideConnection(32761)] = 206;
            outputPosition[ProjectOptions.HideConnection(32013)] = 207;
            outputPosition[ProjectOptions.HideConnection(32793)] = 208;
            outputPosition[ProjectOptions.HideConnection(32861)] = 209;
            outputPosition[ProjectOptions.HideConnection(32806)] = 210;
            outputPosition[ProjectOptions.HideConnection(32819)] = 211;
            outputPosition[ProjectOptions.HideConnection(32874)] = 212;
            outputPosition[ProjectOptions.HideConnection(32842)] = 213;
            outputPosition[ProjectOptions.HideConnection(31875)] = 214;
            outputPosition[ProjectOptions.HideConnection(31695)] = 215;
            outputPosition[ProjectOptions.HideConnection(32955)] = 216;
            outputPosition[ProjectOptions.HideConnection(32900)] = 217;
            outputPosition[ProjectOptions.HideConnection(32913)] = 218;
            outputPosition[ProjectOptions.HideConnection(32936)] = 219;
            outputPosition[ProjectOptions.HideConnection(32968)] = 220;
            outputPosition[ProjectOptions.HideConnection(31920)] = 221;
            // This is the final assignment. The 223 statements use 216 distinct ids. If
            // HideConnection gives a distinct string for each id, the map ends with 216 entries.
            // Those entries hold every value from 0 to 222 except 13, 95, 97, 109, 111, 112 and
            // 117. Looking up a key that was not produced here throws KeyNotFoundException through
            // the indexer, while TryGetValue returns false.
            outputPosition[ProjectOptions.HideConnection(32981)] = 222;
        }
    }
}
