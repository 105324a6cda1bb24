/*
 * Builds a static table that maps strings to consecutive integer values from 0 to 222, where each
 * string is what ProjectEventArgs.ConnectActivity returns for a fixed integer argument.
 * ShowXmlFile, the only member here, replaces the categoryInstance field with a new Dictionary and
 * fills it in one fixed sequence, so the table's contents depend only on what ConnectActivity
 * returns. Entries are written through the indexer, so a key that appears again later keeps the
 * value of its last assignment instead of raising an error. Code that reads categoryInstance sees
 * this table only after the method has run; before that the field holds whatever it held before.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    partial class ActionService : TreeNodeContext
    {
        /// <summary>
        /// Static and parameterless, so it needs no ActionService instance, and it returns nothing:
        /// its only result is the table left in categoryInstance. Each call rebuilds the whole
        /// table from scratch. Repeated calls produce the same mapping as long as ConnectActivity
        /// returns the same strings for the same arguments.
        /// </summary>
        private static void ShowXmlFile()
        {
            // The new Dictionary is assigned before any entry is added, so the old table is
            // dropped rather than merged, and code that already holds a reference to the old one
            // keeps seeing it. From this point the field points at the new dictionary, so anything
            // reading it while the method is still running sees only the entries added so far. No
            // comparer is given, so keys match under the default string comparison, which is
            // exact, ordinal and case-sensitive.
            categoryInstance = new Dictionary<string, int>();
            // Each line passes one integer to ConnectActivity and stores the returned string as a
            // key, with its position in this sequence as the value, starting at 0. The indexer
            // adds the key if it is new and overwrites the value if the key is already there;
            // Dictionary.Add would throw on a repeat instead. If ConnectActivity returned null,
            // the indexer would throw ArgumentNullException and no later entries would be added,
            // leaving the field with a partly built table.
            categoryInstance[ProjectEventArgs.ConnectActivity(30069)] = 0;
            categoryInstance[ProjectEventArgs.ConnectActivity(30080)] = 1;
            categoryInstance[ProjectEventArgs.ConnectActivity(30093)] = 2;
            categoryInstance[ProjectEventArgs.ConnectActivity(30110)] = 3;
            categoryInstance[ProjectEventArgs.ConnectActivity(30131)] = 4;
            categoryInstance[ProjectEventArgs.ConnectActivity(30144)] = 5;
            categoryInstance[ProjectEventArgs.ConnectActivity(30159)] = 6;
            categoryInstance[ProjectEventArgs.ConnectActivity(30954)] = 7;
            categoryInstance[ProjectEventArgs.ConnectActivity(30199)] = 8;
            categoryInstance[ProjectEventArgs.ConnectActivity(30218)] = 9;
            categoryInstance[ProjectEventArgs.ConnectActivity(30239)] = 10;
            categoryInstance[ProjectEventArgs.ConnectActivity(30256)] = 11;
            categoryInstance[ProjectEventArgs.ConnectActivity(30265)] = 12;
            categoryInstance[ProjectEventArgs.ConnectActivity(30276)] = 13;
            // Argument 30276 comes back with value 140 further down. If ConnectActivity returns
            // the same string both times, that later assignment overwrites this one. A lookup of
            // the key then returns 140, and the value 13 can no longer be found once the method
            // has finished.
            categoryInstance[ProjectEventArgs.ConnectActivity(30289)] = 14;
            categoryInstance[ProjectEventArgs.ConnectActivity(30302)] = 15;
            categoryInstance[ProjectEventArgs.ConnectActivity(30313)] = 16;
            categoryInstance[ProjectEventArgs.ConnectActivity(30322)] = 17;
            categoryInstance[ProjectEventArgs.ConnectActivity(30329)] = 18;
            categoryInstance[ProjectEventArgs.ConnectActivity(30336)] = 19;
            categoryInstance[ProjectEventArgs.ConnectActivity(30347)] = 20;
            categoryInstance[ProjectEventArgs.ConnectActivity(30356)] = 21;
            categoryInstance[ProjectEventArgs.ConnectActivity(30365)] = 22;
            categoryInstance[ProjectEventArgs.ConnectActivity(30372)] = 23;
            categoryInstance[ProjectEventArgs.ConnectActivity(30383)] = 24;
            categoryInstance[ProjectEventArgs.ConnectActivity(30394)] = 25;
            categoryInstance[ProjectEventArgs.ConnectActivity(30403)] = 26;
            categoryInstance[ProjectEventArgs.ConnectActivity(30414)] = 27;
            categoryInstance[ProjectEventArgs.ConnectActivity(30433)] = 28;
            categoryInstance[ProjectEventArgs.ConnectActivity(30442)] = 29;
            // Each value is simply its line's position in the sequence. Inserting or removing a
            // line in the middle therefore shifts every value after it, and any code comparing
            // against fixed numbers would then get different results.
            categoryInstance[ProjectEventArgs.ConnectActivity(30453)] = 30;
            categoryInstance[ProjectEventArgs.ConnectActivity(30468)] = 31;
            categoryInstance[ProjectEventArgs.ConnectActivity(30485)] = 32;
            categoryInstance[ProjectEventArgs.ConnectActivity(30490)] = 33;
            categoryInstance[ProjectEventArgs.ConnectActivity(30493)] = 34;
            categoryInstance[ProjectEventArgs.ConnectActivity(30496)] = 35;
            categoryInstance[ProjectEventArgs.ConnectActivity(30499)] = 36;
            categoryInstance[ProjectEventArgs.ConnectActivity(30502)] = 37;
            categoryInstance[ProjectEventArgs.ConnectActivity(30505)] = 38;
            categoryInstance[ProjectEventArgs.ConnectActivity(30508)] = 39;
            categoryInstance[ProjectEventArgs.ConnectActivity(30511)] = 40;
            categoryInstance[ProjectEventArgs.ConnectActivity(30514)] = 41;
            categoryInstance[ProjectEventArgs.ConnectActivity(30517)] = 42;
            categoryInstance[ProjectEventArgs.ConnectActivity(30520)] = 43;
            categoryInstance[ProjectEventArgs.ConnectActivity(30523)] = 44;
            categoryInstance[ProjectEventArgs.ConnectActivity(30526)] = 45;
            categoryInstance[ProjectEventArgs.ConnectActivity(30529)] = 46;
            categoryInstance[ProjectEventArgs.ConnectActivity(30532)] = 47;
            categoryInstance[ProjectEventArgs.ConnectActivity(30535)] = 48;
            categoryInstance[ProjectEventArgs.ConnectActivity(30538)] = 49;
            categoryInstance[ProjectEventArgs.ConnectActivity(30541)] = 50;
            categoryInstance[ProjectEventArgs.ConnectActivity(30544)] = 51;
            categoryInstance[ProjectEventArgs.ConnectActivity(30547)] = 52;
            // As a worked lookup, the string ConnectActivity gives for 30550 maps to 53, its
            // position in this list. A string that no line produced is absent, so reading it
            // through the indexer would throw KeyNotFoundException, while TryGetValue would return
            // false.
            categoryInstance[ProjectEventArgs.ConnectActivity(30550)] = 53;
            categoryInstance[ProjectEventArgs.ConnectActivity(30553)] = 54;
            categoryInstance[ProjectEventArgs.ConnectActivity(30556)] = 55;
            categoryInstance[ProjectEventArgs.ConnectActivity(30559)] = 56;
            categoryInstance[ProjectEventArgs.ConnectActivity(30562)] = 57;
            categoryInstance[ProjectEventArgs.ConnectActivity(30565)] = 58;
            categoryInstance[ProjectEventArgs.ConnectActivity(30568)] = 59;
            categoryInstance[ProjectEventArgs.ConnectActivity(30591)] = 60;
            categoryInstance[ProjectEventArgs.ConnectActivity(30610)] = 61;
            categoryInstance[ProjectEventArgs.ConnectActivity(30635)] = 62;
            categoryInstance[ProjectEventArgs.ConnectActivity(30658)] = 63;
            categoryInstance[ProjectEventArgs.ConnectActivity(31376)] = 64;
            categoryInstance[ProjectEventArgs.ConnectActivity(30698)] = 65;
            categoryInstance[ProjectEventArgs.ConnectActivity(30701)] = 66;
            categoryInstance[ProjectEventArgs.ConnectActivity(30704)] = 67;
            categoryInstance[ProjectEventArgs.ConnectActivity(28812)] = 68;
            categoryInstance[ProjectEventArgs.ConnectActivity(30707)] = 69;
            categoryInstance[ProjectEventArgs.ConnectActivity(30710)] = 70;
            categoryInstance[ProjectEventArgs.ConnectActivity(29210)] = 71;
            categoryInstance[ProjectEventArgs.ConnectActivity(30713)] = 72;
            categoryInstance[ProjectEventArgs.ConnectActivity(30716)] = 73;
            categoryInstance[ProjectEventArgs.ConnectActivity(30719)] = 74;
            categoryInstance[ProjectEventArgs.ConnectActivity(30722)] = 75;
            categoryInstance[ProjectEventArgs.ConnectActivity(30725)] = 76;
            categoryInstance[ProjectEventArgs.ConnectActivity(30728)] = 77;
            categoryInstance[ProjectEventArgs.ConnectActivity(30731)] = 78;
            categoryInstance[ProjectEventArgs.ConnectActivity(30734)] = 79;
            categoryInstance[ProjectEventArgs.ConnectActivity(30737)] = 80;
            categoryInstance[ProjectEventArgs.ConnectActivity(30740)] = 81;
            categoryInstance[ProjectEventArgs.ConnectActivity(30743)] = 82;
            categoryInstance[ProjectEventArgs.ConnectActivity(30746)] = 83;
            categoryInstance[ProjectEventArgs.ConnectActivity(30749)] = 84;
            categoryInstance[ProjectEventArgs.ConnectActivity(30752)] = 85;
            categoryInstance[ProjectEventArgs.ConnectActivity(30755)] = 86;
            categoryInstance[ProjectEventArgs.ConnectActivity(30758)] = 87;
            categoryInstance[ProjectEventArgs.ConnectActivity(30761)] = 88;
            categoryInstance[ProjectEventArgs.ConnectActivity(30764)] = 89;
            categoryInstance[ProjectEventArgs.ConnectActivity(30767)] = 90;
            categoryInstance[ProjectEventArgs.ConnectActivity(30770)] = 91;
            categoryInstance[ProjectEventArgs.ConnectActivity(30789)] = 92;
            categoryInstance[ProjectEventArgs.ConnectActivity(30796)] = 93;
            categoryInstance[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // This is the first of seven uses of argument 31188, with values 95, 97, 109, 111,
            // 112, 117 and 125. If the same string comes back each time, every later line
            // overwrites the earlier value. The key ends at 125, and the values 95, 97, 109, 111,
            // 112 and 117 cannot be retrieved afterwards.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 95;
            categoryInstance[ProjectEventArgs.ConnectActivity(37162)] = 96;
            // Overwrites the 95 stored two lines above for the same argument. The value 96 in
            // between belongs to a different key and is unaffected.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 97;
            categoryInstance[ProjectEventArgs.ConnectActivity(31201)] = 98;
            categoryInstance[ProjectEventArgs.ConnectActivity(30909)] = 99;
            categoryInstance[ProjectEventArgs.ConnectActivity(31230)] = 100;
            categoryInstance[ProjectEventArgs.ConnectActivity(31311)] = 101;
            categoryInstance[ProjectEventArgs.ConnectActivity(31108)] = 102;
            categoryInstance[ProjectEventArgs.ConnectActivity(31121)] = 103;
            categoryInstance[ProjectEventArgs.ConnectActivity(31398)] = 104;
            categoryInstance[ProjectEventArgs.ConnectActivity(31328)] = 105;
            categoryInstance[ProjectEventArgs.ConnectActivity(32422)] = 106;
            categoryInstance[ProjectEventArgs.ConnectActivity(31029)] = 107;
            categoryInstance[ProjectEventArgs.ConnectActivity(31630)] = 108;
            // Third assignment for argument 31188, replacing 97 with 109. The entries in between,
            // which use other arguments, stay as they are.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 109;
            categoryInstance[ProjectEventArgs.ConnectActivity(32535)] = 110;
            // This line and the next write 111 and then 112 to the same key, so 111 lasts only
            // until the following statement.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 111;
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 112;
            categoryInstance[ProjectEventArgs.ConnectActivity(30679)] = 113;
            categoryInstance[ProjectEventArgs.ConnectActivity(30178)] = 114;
            categoryInstance[ProjectEventArgs.ConnectActivity(30977)] = 115;
            categoryInstance[ProjectEventArgs.ConnectActivity(31255)] = 116;
            // Sets the 31188 key to 117; it is replaced once more before the sequence ends.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 117;
            categoryInstance[ProjectEventArgs.ConnectActivity(31095)] = 118;
            categoryInstance[ProjectEventArgs.ConnectActivity(31563)] = 119;
            categoryInstance[ProjectEventArgs.ConnectActivity(31419)] = 120;
            categoryInstance[ProjectEventArgs.ConnectActivity(31783)] = 121;
            categoryInstance[ProjectEventArgs.ConnectActivity(32887)] = 122;
            categoryInstance[ProjectEventArgs.ConnectActivity(31056)] = 123;
            categoryInstance[ProjectEventArgs.ConnectActivity(31708)] = 124;
            // Last assignment for argument 31188, so 125 is the value a lookup of that key returns
            // after the method finishes.
            categoryInstance[ProjectEventArgs.ConnectActivity(31188)] = 125;
            categoryInstance[ProjectEventArgs.ConnectActivity(33000)] = 126;
            categoryInstance[ProjectEventArgs.ConnectActivity(32516)] = 127;
            categoryInstance[ProjectEventArgs.ConnectActivity(30838)] = 128;
            categoryInstance[ProjectEventArgs.ConnectActivity(30859)] = 129;
            categoryInstance[ProjectEventArgs.ConnectActivity(30868)] = 130;
            categoryInstance[ProjectEventArgs.ConnectActivity(30937)] = 131;
            categoryInstance[ProjectEventArgs.ConnectActivity(30902)] = 132;
            categoryInstance[ProjectEventArgs.ConnectActivity(31888)] = 133;
            categoryInstance[ProjectEventArgs.ConnectActivity(30922)] = 134;
            categoryInstance[ProjectEventArgs.ConnectActivity(31473)] = 135;
            categoryInstance[ProjectEventArgs.ConnectActivity(32064)] = 136;
            categoryInstance[ProjectEventArgs.ConnectActivity(31581)] = 137;
            categoryInstance[ProjectEventArgs.ConnectActivity(31002)] = 138;
            categoryInstance[ProjectEventArgs.ConnectActivity(31757)] = 139;
            // Second assignment for argument 30276, replacing the 13 set near the top. From here
            // on, that key maps to 140.
            categoryInstance[ProjectEventArgs.ConnectActivity(30276)] = 140;
            categoryInstance[ProjectEventArgs.ConnectActivity(31981)] = 141;
            categoryInstance[ProjectEventArgs.ConnectActivity(31430)] = 142;
            categoryInstance[ProjectEventArgs.ConnectActivity(31907)] = 143;
            categoryInstance[ProjectEventArgs.ConnectActivity(31824)] = 144;
            categoryInstance[ProjectEventArgs.ConnectActivity(31958)] = 145;
            categoryInstance[ProjectEventArgs.ConnectActivity(32037)] = 146;
            categoryInstance[ProjectEventArgs.ConnectActivity(31387)] = 147;
            categoryInstance[ProjectEventArgs.ConnectActivity(31778)] = 148;
            categoryInstance[ProjectEventArgs.ConnectActivity(31169)] = 149;
            categoryInstance[ProjectEventArgs.ConnectActivity(31140)] = 150;
            categoryInstance[ProjectEventArgs.ConnectActivity(31499)] = 151;
            categoryInstance[ProjectEventArgs.ConnectActivity(31734)] = 152;
            categoryInstance[ProjectEventArgs.ConnectActivity(31635)] = 153;
            categoryInstance[ProjectEventArgs.ConnectActivity(31282)] = 154;
            categoryInstance[ProjectEventArgs.ConnectActivity(31854)] = 155;
            categoryInstance[ProjectEventArgs.ConnectActivity(31809)] = 156;
            categoryInstance[ProjectEventArgs.ConnectActivity(31931)] = 157;
            categoryInstance[ProjectEventArgs.ConnectActivity(31351)] = 158;
            categoryInstance[ProjectEventArgs.ConnectActivity(32138)] = 159;
            categoryInstance[ProjectEventArgs.ConnectActivity(32083)] = 160;
            categoryInstance[ProjectEventArgs.ConnectActivity(32096)] = 161;
            categoryInstance[ProjectEventArgs.ConnectActivity(32162)] = 162;
            categoryInstance[ProjectEventArgs.ConnectActivity(32119)] = 163;
            categoryInstance[ProjectEventArgs.ConnectActivity(32151)] = 164;
            categoryInstance[ProjectEventArgs.ConnectActivity(31576)] = 165;
            categoryInstance[ProjectEventArgs.ConnectActivity(32175)] = 166;
            categoryInstance[ProjectEventArgs.ConnectActivity(32247)] = 167;
            categoryInstance[ProjectEventArgs.ConnectActivity(32192)] = 168;
            categoryInstance[ProjectEventArgs.ConnectActivity(32205)] = 169;
            categoryInstance[ProjectEventArgs.ConnectActivity(32228)] = 170;
            categoryInstance[ProjectEventArgs.ConnectActivity(32315)] = 171;
            categoryInstance[ProjectEventArgs.ConnectActivity(32260)] = 172;
            categoryInstance[ProjectEventArgs.ConnectActivity(32273)] = 173;
            categoryInstance[ProjectEventArgs.ConnectActivity(32296)] = 174;
            categoryInstance[ProjectEventArgs.ConnectActivity(31802)] = 175;
            categoryInstance[ProjectEventArgs.ConnectActivity(32328)] = 176;
            categoryInstance[ProjectEventArgs.ConnectActivity(32396)] = 177;
            categoryInstance[ProjectEventArgs.ConnectActivity(32341)] = 178;
            categoryInstance[ProjectEventArgs.ConnectActivity(32354)] = 179;
            categoryInstance[ProjectEventArgs.ConnectActivity(32409)] = 180;
            categoryInstance[ProjectEventArgs.ConnectActivity(32377)] = 181;
            categoryInstance[ProjectEventArgs.ConnectActivity(32020)] = 182;
            categoryInstance[ProjectEventArgs.ConnectActivity(31617)] = 183;
            categoryInstance[ProjectEventArgs.ConnectActivity(32490)] = 184;
            categoryInstance[ProjectEventArgs.ConnectActivity(32435)] = 185;
            categoryInstance[ProjectEventArgs.ConnectActivity(32448)] = 186;
            categoryInstance[ProjectEventArgs.ConnectActivity(32471)] = 187;
            categoryInstance[ProjectEventArgs.ConnectActivity(32503)] = 188;
            categoryInstance[ProjectEventArgs.ConnectActivity(31843)] = 189;
            categoryInstance[ProjectEventArgs.ConnectActivity(31713)] = 190;
            categoryInstance[ProjectEventArgs.ConnectActivity(32603)] = 191;
            categoryInstance[ProjectEventArgs.ConnectActivity(32548)] = 192;
            categoryInstance[ProjectEventArgs.ConnectActivity(32561)] = 193;
            categoryInstance[ProjectEventArgs.ConnectActivity(32627)] = 194;
            categoryInstance[ProjectEventArgs.ConnectActivity(32584)] = 195;
            categoryInstance[ProjectEventArgs.ConnectActivity(32616)] = 196;
            categoryInstance[ProjectEventArgs.ConnectActivity(31660)] = 197;
            categoryInstance[ProjectEventArgs.ConnectActivity(32640)] = 198;
            categoryInstance[ProjectEventArgs.ConnectActivity(32712)] = 199;
            categoryInstance[ProjectEventArgs.ConnectActivity(32657)] = 200;
            categoryInstance[ProjectEventArgs.ConnectActivity(32670)] = 201;
            categoryInstance[ProjectEventArgs.ConnectActivity(32693)] = 202;
            categoryInstance[ProjectEventArgs.ConnectActivity(32780)] = 203;
            categoryInstance[ProjectEventArgs.ConnectActivity(32725)] = 204;
            categoryInstance[ProjectEventArgs.ConnectActivity(32738)] = 205;
            categoryInstance[ProjectEventArgs.ConnectActivity(32761)] = 206;
            categoryInstance[ProjectEventArgs.ConnectActivity(32013)] = 207;
            categoryInstance[ProjectEventArgs.ConnectActivity(32793)] = 208;
            categoryInstance[ProjectEventArgs.ConnectActivity(32861)] = 209;
            categoryInstance[ProjectEventArgs.ConnectActivity(32806)] = 210;
            categoryInstance[ProjectEventArgs.ConnectActivity(32819)] = 211;
            categoryInstance[ProjectEventArgs.ConnectActivity(32874)] = 212;
            categoryInstance[ProjectEventArgs.ConnectActivity(32842)] = 213;
            categoryInstance[ProjectEventArgs.ConnectActivity(31875)] = 214;
            categoryInstance[ProjectEventArgs.ConnectActivity(31695)] = 215;
            categoryInstance[ProjectEventArgs.ConnectActivity(32955)] = 216;
            categoryInstance[ProjectEventArgs.ConnectActivity(32900)] = 217;
            categoryInstance[ProjectEventArgs.ConnectActivity(32913)] = 218;
            categoryInstance[ProjectEventArgs.ConnectActivity(32936)] = 219;
            categoryInstance[ProjectEventArgs.ConnectActivity(32968)] = 220;
            categoryInstance[ProjectEventArgs.ConnectActivity(31920)] = 221;
            // Final entry, value 222. After this line the values run from 0 to 222, but repeated
            // arguments collapse onto single keys. That leaves at most 216 entries: 223
            // assignments, minus six extra for 31188 and one extra for 30276. There would be fewer
            // still if two different arguments produced equal strings.
            categoryInstance[ProjectEventArgs.ConnectActivity(32981)] = 222;
        }
    }
}
