/*
 * Builds a lookup table from strings to small integers. A new Dictionary<string,int> is stored in
 * the static field reasonAvailable and then filled with keys that PathAttribute.UpdateGroup
 * returns for integer arguments. Each key is paired with a value that counts from 0 to 222 in
 * source order. Entries are written through the indexer, so a key that comes back a second time
 * keeps only its later value and raises no error. The entries listed here exist in the table only
 * after this method has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Takes no arguments and returns nothing. Its whole effect is on the static field: each
        /// call discards the previous table and rebuilds it from scratch with 223 UpdateGroup
        /// calls. Keys are compared with the default string comparer, which is ordinal and
        /// case-sensitive.
        /// </summary>
        private static void ViewXmlFile()
        {
            // The new dictionary is assigned to the field before any entry is added. Code that
            // reads reasonAvailable while this method is still running sees only the entries added
            // so far.
            reasonAvailable = new Dictionary<string, int>();
            // Indexer assignment adds the key when it is absent and replaces its value when the
            // key is present, whereas Add would throw on a repeat. For this first row, the string
            // returned for 30069 maps to 0. If UpdateGroup returned null, the indexer would throw
            // ArgumentNullException, and the table would keep only the rows before that point.
            reasonAvailable[PathAttribute.UpdateGroup(30069)] = 0;
            // Each value equals its row's position counted from 0, with no gaps or repeats in the
            // written values. Inserting a row in the middle without renumbering the rows below
            // gives two rows the same value. Removing a row leaves a gap in the sequence.
            reasonAvailable[PathAttribute.UpdateGroup(30080)] = 1;
            reasonAvailable[PathAttribute.UpdateGroup(30093)] = 2;
            reasonAvailable[PathAttribute.UpdateGroup(30110)] = 3;
            reasonAvailable[PathAttribute.UpdateGroup(30131)] = 4;
            reasonAvailable[PathAttribute.UpdateGroup(30144)] = 5;
            reasonAvailable[PathAttribute.UpdateGroup(30159)] = 6;
            // Arguments do not rise steadily: 30954 sits between 30159 and 30199. The value
            // follows the row's position, not the size of the argument.
            reasonAvailable[PathAttribute.UpdateGroup(30954)] = 7;
            reasonAvailable[PathAttribute.UpdateGroup(30199)] = 8;
            reasonAvailable[PathAttribute.UpdateGroup(30218)] = 9;
            reasonAvailable[PathAttribute.UpdateGroup(30239)] = 10;
            reasonAvailable[PathAttribute.UpdateGroup(30256)] = 11;
            reasonAvailable[PathAttribute.UpdateGroup(30265)] = 12;
            // The argument 30276 appears again in the row with value 140. If UpdateGroup returns
            // equal strings for equal arguments, that later row replaces this one, so a lookup of
            // this key after the method ends yields 140, not 13.
            reasonAvailable[PathAttribute.UpdateGroup(30276)] = 13;
            reasonAvailable[PathAttribute.UpdateGroup(30289)] = 14;
            reasonAvailable[PathAttribute.UpdateGroup(30302)] = 15;
            reasonAvailable[PathAttribute.UpdateGroup(30313)] = 16;
            reasonAvailable[PathAttribute.UpdateGroup(30322)] = 17;
            reasonAvailable[PathAttribute.UpdateGroup(30329)] = 18;
            reasonAvailable[PathAttribute.UpdateGroup(30336)] = 19;
            reasonAvailable[PathAttribute.UpdateGroup(30347)] = 20;
            reasonAvailable[PathAttribute.UpdateGroup(30356)] = 21;
            reasonAvailable[PathAttribute.UpdateGroup(30365)] = 22;
            reasonAvailable[PathAttribute.UpdateGroup(30372)] = 23;
            reasonAvailable[PathAttribute.UpdateGroup(30383)] = 24;
            reasonAvailable[PathAttribute.UpdateGroup(30394)] = 25;
            reasonAvailable[PathAttribute.UpdateGroup(30403)] = 26;
            reasonAvailable[PathAttribute.UpdateGroup(30414)] = 27;
            reasonAvailable[PathAttribute.UpdateGroup(30433)] = 28;
            reasonAvailable[PathAttribute.UpdateGroup(30442)] = 29;
            reasonAvailable[PathAttribute.UpdateGroup(30453)] = 30;
            reasonAvailable[PathAttribute.UpdateGroup(30468)] = 31;
            reasonAvailable[PathAttribute.UpdateGroup(30485)] = 32;
            reasonAvailable[PathAttribute.UpdateGroup(30490)] = 33;
            reasonAvailable[PathAttribute.UpdateGroup(30493)] = 34;
            reasonAvailable[PathAttribute.UpdateGroup(30496)] = 35;
            reasonAvailable[PathAttribute.UpdateGroup(30499)] = 36;
            reasonAvailable[PathAttribute.UpdateGroup(30502)] = 37;
            reasonAvailable[PathAttribute.UpdateGroup(30505)] = 38;
            // A string that no row here produces is absent from the table. Reading it through the
            // indexer throws KeyNotFoundException, while TryGetValue returns false and sets the
            // out value to 0. That 0 matches the value stored for the first row's key, so the
            // boolean result is what tells the two cases apart.
            reasonAvailable[PathAttribute.UpdateGroup(30508)] = 39;
            reasonAvailable[PathAttribute.UpdateGroup(30511)] = 40;
            reasonAvailable[PathAttribute.UpdateGroup(30514)] = 41;
            reasonAvailable[PathAttribute.UpdateGroup(30517)] = 42;
            reasonAvailable[PathAttribute.UpdateGroup(30520)] = 43;
            reasonAvailable[PathAttribute.UpdateGroup(30523)] = 44;
            reasonAvailable[PathAttribute.UpdateGroup(30526)] = 45;
            reasonAvailable[PathAttribute.UpdateGroup(30529)] = 46;
            reasonAvailable[PathAttribute.UpdateGroup(30532)] = 47;
            reasonAvailable[PathAttribute.UpdateGroup(30535)] = 48;
            reasonAvailable[PathAttribute.UpdateGroup(30538)] = 49;
            reasonAvailable[PathAttribute.UpdateGroup(30541)] = 50;
            reasonAvailable[PathAttribute.UpdateGroup(30544)] = 51;
            reasonAvailable[PathAttribute.UpdateGroup(30547)] = 52;
            reasonAvailable[PathAttribute.UpdateGroup(30550)] = 53;
            reasonAvailable[PathAttribute.UpdateGroup(30553)] = 54;
            reasonAvailable[PathAttribute.UpdateGroup(30556)] = 55;
            reasonAvailable[PathAttribute.UpdateGroup(30559)] = 56;
            reasonAvailable[PathAttribute.UpdateGroup(30562)] = 57;
            reasonAvailable[PathAttribute.UpdateGroup(30565)] = 58;
            reasonAvailable[PathAttribute.UpdateGroup(30568)] = 59;
            reasonAvailable[PathAttribute.UpdateGroup(30591)] = 60;
            reasonAvailable[PathAttribute.UpdateGroup(30610)] = 61;
            reasonAvailable[PathAttribute.UpdateGroup(30635)] = 62;
            reasonAvailable[PathAttribute.UpdateGroup(30658)] = 63;
            reasonAvailable[PathAttribute.UpdateGroup(31376)] = 64;
            reasonAvailable[PathAttribute.UpdateGroup(30698)] = 65;
            reasonAvailable[PathAttribute.UpdateGroup(30701)] = 66;
            reasonAvailable[PathAttribute.UpdateGroup(30704)] = 67;
            // Here 28812 falls between 30704 and 30707, and 29210 a few rows below does the same.
            // Their values, 68 and 71, still come purely from row position.
            reasonAvailable[PathAttribute.UpdateGroup(28812)] = 68;
            reasonAvailable[PathAttribute.UpdateGroup(30707)] = 69;
            reasonAvailable[PathAttribute.UpdateGroup(30710)] = 70;
            reasonAvailable[PathAttribute.UpdateGroup(29210)] = 71;
            reasonAvailable[PathAttribute.UpdateGroup(30713)] = 72;
            reasonAvailable[PathAttribute.UpdateGroup(30716)] = 73;
            reasonAvailable[PathAttribute.UpdateGroup(30719)] = 74;
            reasonAvailable[PathAttribute.UpdateGroup(30722)] = 75;
            reasonAvailable[PathAttribute.UpdateGroup(30725)] = 76;
            reasonAvailable[PathAttribute.UpdateGroup(30728)] = 77;
            reasonAvailable[PathAttribute.UpdateGroup(30731)] = 78;
            reasonAvailable[PathAttribute.UpdateGroup(30734)] = 79;
            reasonAvailable[PathAttribute.UpdateGroup(30737)] = 80;
            reasonAvailable[PathAttribute.UpdateGroup(30740)] = 81;
            reasonAvailable[PathAttribute.UpdateGroup(30743)] = 82;
            reasonAvailable[PathAttribute.UpdateGroup(30746)] = 83;
            reasonAvailable[PathAttribute.UpdateGroup(30749)] = 84;
            reasonAvailable[PathAttribute.UpdateGroup(30752)] = 85;
            reasonAvailable[PathAttribute.UpdateGroup(30755)] = 86;
            reasonAvailable[PathAttribute.UpdateGroup(30758)] = 87;
            reasonAvailable[PathAttribute.UpdateGroup(30761)] = 88;
            reasonAvailable[PathAttribute.UpdateGroup(30764)] = 89;
            reasonAvailable[PathAttribute.UpdateGroup(30767)] = 90;
            reasonAvailable[PathAttribute.UpdateGroup(30770)] = 91;
            reasonAvailable[PathAttribute.UpdateGroup(30789)] = 92;
            reasonAvailable[PathAttribute.UpdateGroup(30796)] = 93;
            reasonAvailable[PathAttribute.UpdateGroup(30817)] = 94;
            // 31188 is the argument used most often: seven rows, with values 95, 97, 109, 111,
            // 112, 117 and 125. With equal strings for equal arguments, each of these rows
            // overwrites the one before, and only the last survives.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 95;
            reasonAvailable[PathAttribute.UpdateGroup(37162)] = 96;
            // This second 31188 row replaces 95 with 97. Under the same assumption, code reading
            // the table later never finds 95 or 97 stored for this key.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 97;
            reasonAvailable[PathAttribute.UpdateGroup(31201)] = 98;
            reasonAvailable[PathAttribute.UpdateGroup(30909)] = 99;
            reasonAvailable[PathAttribute.UpdateGroup(31230)] = 100;
            reasonAvailable[PathAttribute.UpdateGroup(31311)] = 101;
            reasonAvailable[PathAttribute.UpdateGroup(31108)] = 102;
            reasonAvailable[PathAttribute.UpdateGroup(31121)] = 103;
            reasonAvailable[PathAttribute.UpdateGroup(31398)] = 104;
            reasonAvailable[PathAttribute.UpdateGroup(31328)] = 105;
            reasonAvailable[PathAttribute.UpdateGroup(32422)] = 106;
            reasonAvailable[PathAttribute.UpdateGroup(31029)] = 107;
            reasonAvailable[PathAttribute.UpdateGroup(31630)] = 108;
            // Third 31188 row, moving the stored value from 97 to 109.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 109;
            reasonAvailable[PathAttribute.UpdateGroup(32535)] = 110;
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 111;
            // Two 31188 rows in a row set 111 and then 112. The value 111 is replaced on the very
            // next line, so it can never be observed once the method returns.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 112;
            reasonAvailable[PathAttribute.UpdateGroup(30679)] = 113;
            reasonAvailable[PathAttribute.UpdateGroup(30178)] = 114;
            reasonAvailable[PathAttribute.UpdateGroup(30977)] = 115;
            reasonAvailable[PathAttribute.UpdateGroup(31255)] = 116;
            // Sixth 31188 row, replacing 112 with 117.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 117;
            reasonAvailable[PathAttribute.UpdateGroup(31095)] = 118;
            reasonAvailable[PathAttribute.UpdateGroup(31563)] = 119;
            reasonAvailable[PathAttribute.UpdateGroup(31419)] = 120;
            reasonAvailable[PathAttribute.UpdateGroup(31783)] = 121;
            reasonAvailable[PathAttribute.UpdateGroup(32887)] = 122;
            reasonAvailable[PathAttribute.UpdateGroup(31056)] = 123;
            reasonAvailable[PathAttribute.UpdateGroup(31708)] = 124;
            // Last 31188 row. With deterministic keys, this fixes that key's final value at 125,
            // and none of the six earlier values for it remain in the table.
            reasonAvailable[PathAttribute.UpdateGroup(31188)] = 125;
            reasonAvailable[PathAttribute.UpdateGroup(33000)] = 126;
            reasonAvailable[PathAttribute.UpdateGroup(32516)] = 127;
            reasonAvailable[PathAttribute.UpdateGroup(30838)] = 128;
            reasonAvailable[PathAttribute.UpdateGroup(30859)] = 129;
            reasonAvailable[PathAttribute.UpdateGroup(30868)] = 130;
            reasonAvailable[PathAttribute.UpdateGroup(30937)] = 131;
            reasonAvailable[PathAttribute.UpdateGroup(30902)] = 132;
            reasonAvailable[PathAttribute.UpdateGroup(31888)] = 133;
            reasonAvailable[PathAttribute.UpdateGroup(30922)] = 134;
            reasonAvailable[PathAttribute.UpdateGroup(31473)] = 135;
            reasonAvailable[PathAttribute.UpdateGroup(32064)] = 136;
            reasonAvailable[PathAttribute.UpdateGroup(31581)] = 137;
            reasonAvailable[PathAttribute.UpdateGroup(31002)] = 138;
            reasonAvailable[PathAttribute.UpdateGroup(31757)] = 139;
            // Second row for 30276, replacing the 13 written near the top with 140. A lookup of
            // this key after the method ends therefore yields 140.
            reasonAvailable[PathAttribute.UpdateGroup(30276)] = 140;
            reasonAvailable[PathAttribute.UpdateGroup(31981)] = 141;
            reasonAvailable[PathAttribute.UpdateGroup(31430)] = 142;
            reasonAvailable[PathAttribute.UpdateGroup(31907)] = 143;
            reasonAvailable[PathAttribute.UpdateGroup(31824)] = 144;
            reasonAvailable[PathAttribute.UpdateGroup(31958)] = 145;
            reasonAvailable[PathAttribute.UpdateGroup(32037)] = 146;
            reasonAvailable[PathAttribute.UpdateGroup(31387)] = 147;
            reasonAvailable[PathAttribute.UpdateGroup(31778)] = 148;
            reasonAvailable[PathAttribute.UpdateGroup(31169)] = 149;
            reasonAvailable[PathAttribute.UpdateGroup(31140)] = 150;
            reasonAvailable[PathAttribute.UpdateGroup(31499)] = 151;
            reasonAvailable[PathAttribute.UpdateGroup(31734)] = 152;
            reasonAvailable[PathAttribute.UpdateGroup(31635)] = 153;
            reasonAvailable[PathAttribute.UpdateGroup(31282)] = 154;
            reasonAvailable[PathAttribute.UpdateGroup(31854)] = 155;
            reasonAvailable[PathAttribute.UpdateGroup(31809)] = 156;
            reasonAvailable[PathAttribute.UpdateGroup(31931)] = 157;
            reasonAvailable[PathAttribute.UpdateGroup(31351)] = 158;
            reasonAvailable[PathAttribute.UpdateGroup(32138)] = 159;
            reasonAvailable[PathAttribute.UpdateGroup(32083)] = 160;
            reasonAvailable[PathAttribute.UpdateGroup(32096)] = 161;
            reasonAvailable[PathAttribute.UpdateGroup(32162)] = 162;
            reasonAvailable[PathAttribute.UpdateGroup(32119)] = 163;
            reasonAvailable[PathAttribute.UpdateGroup(32151)] = 164;
            // 31576 and 31581 (the row with 137) are different arguments. Each gets its own row
            // here and does not overwrite the other unless UpdateGroup happens to return the same
            // string for both.
            reasonAvailable[PathAttribute.UpdateGroup(31576)] = 165;
            reasonAvailable[PathAttribute.UpdateGroup(32175)] = 166;
            reasonAvailable[PathAttribute.UpdateGroup(32247)] = 167;
            reasonAvailable[PathAttribute.UpdateGroup(32192)] = 168;
            reasonAvailable[PathAttribute.UpdateGroup(32205)] = 169;
            reasonAvailable[PathAttribute.UpdateGroup(32228)] = 170;
            reasonAvailable[PathAttribute.UpdateGroup(32315)] = 171;
            reasonAvailable[PathAttribute.UpdateGroup(32260)] = 172;
            reasonAvailable[PathAttribute.UpdateGroup(32273)] = 173;
            reasonAvailable[PathAttribute.UpdateGroup(32296)] = 174;
            reasonAvailable[PathAttribute.UpdateGroup(31802)] = 175;
            reasonAvailable[PathAttribute.UpdateGroup(32328)] = 176;
            reasonAvailable[PathAttribute.UpdateGroup(32396)] = 177;
            reasonAvailable[PathAttribute.UpdateGroup(32341)] = 178;
            reasonAvailable[PathAttribute.UpdateGroup(32354)] = 179;
            reasonAvailable[PathAttribute.UpdateGroup(32409)] = 180;
            reasonAvailable[PathAttribute.UpdateGroup(32377)] = 181;
            reasonAvailable[PathAttribute.UpdateGroup(32020)] = 182;
            reasonAvailable[PathAttribute.UpdateGroup(31617)] = 183;
            reasonAvailable[PathAttribute.UpdateGroup(32490)] = 184;
            reasonAvailable[PathAttribute.UpdateGroup(32435)] = 185;
            reasonAvailable[PathAttribute.UpdateGroup(32448)] = 186;
            reasonAvailable[PathAttribute.UpdateGroup(32471)] = 187;
            reasonAvailable[PathAttribute.UpdateGroup(32503)] = 188;
            reasonAvailable[PathAttribute.UpdateGroup(31843)] = 189;
            reasonAvailable[PathAttribute.UpdateGroup(31713)] = 190;
            reasonAvailable[PathAttribute.UpdateGroup(32603)] = 191;
            reasonAvailable[PathAttribute.UpdateGroup(32548)] = 192;
            reasonAvailable[PathAttribute.UpdateGroup(32561)] = 193;
            reasonAvailable[PathAttribute.UpdateGroup(32627)] = 194;
            reasonAvailable[PathAttribute.UpdateGroup(32584)] = 195;
            reasonAvailable[PathAttribute.UpdateGroup(32616)] = 196;
            // Out-of-order arguments such as 31660 continue through the later rows. The row order,
            // not the argument, still decides each value.
            reasonAvailable[PathAttribute.UpdateGroup(31660)] = 197;
            reasonAvailable[PathAttribute.UpdateGroup(32640)] = 198;
            reasonAvailable[PathAttribute.UpdateGroup(32712)] = 199;
            reasonAvailable[PathAttribute.UpdateGroup(32657)] = 200;
            reasonAvailable[PathAttribute.UpdateGroup(32670)] = 201;
            reasonAvailable[PathAttribute.UpdateGroup(32693)] = 202;
            reasonAvailable[PathAttribute.UpdateGroup(32780)] = 203;
            reasonAvailable[PathAttribute.UpdateGroup(32725)] = 204;
            reasonAvailable[PathAttribute.UpdateGroup(32738)] = 205;
            reasonAvailable[PathAttribute.UpdateGroup(32761)] = 206;
            reasonAvailable[PathAttribute.UpdateGroup(32013)] = 207;
            reasonAvailable[PathAttribute.UpdateGroup(32793)] = 208;
            reasonAvailable[PathAttribute.UpdateGroup(32861)] = 209;
            reasonAvailable[PathAttribute.UpdateGroup(32806)] = 210;
            reasonAvailable[PathAttribute.UpdateGroup(32819)] = 211;
            reasonAvailable[PathAttribute.UpdateGroup(32874)] = 212;
            reasonAvailable[PathAttribute.UpdateGroup(32842)] = 213;
            reasonAvailable[PathAttribute.UpdateGroup(31875)] = 214;
            reasonAvailable[PathAttribute.UpdateGroup(31695)] = 215;
            reasonAvailable[PathAttribute.UpdateGroup(32955)] = 216;
            reasonAvailable[PathAttribute.UpdateGroup(32900)] = 217;
            reasonAvailable[PathAttribute.UpdateGroup(32913)] = 218;
            reasonAvailable[PathAttribute.UpdateGroup(32936)] = 219;
            reasonAvailable[PathAttribute.UpdateGroup(32968)] = 220;
            reasonAvailable[PathAttribute.UpdateGroup(31920)] = 221;
            // Final row, value 222. If equal arguments give equal strings, at most 216 distinct
            // keys remain: 223 rows minus six repeats of 31188 and one of 30276. There are fewer
            // if different arguments yield the same string. The values 13, 95, 97, 109, 111, 112
            // and 117 then appear nowhere in the table. Code that maps a value back to a key
            // cannot count on every number from 0 to 222 being present.
            reasonAvailable[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
