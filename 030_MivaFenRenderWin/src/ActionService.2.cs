/*
 * Sets the starting values of each ActionService and builds one static lookup that turns strings
 * into fixed integer positions. The constructor only sets the members url and SearchClient.
 * OrderDevice is static and fills urlHeader, so every instance shares the one table it builds. The
 * method calls ProjectEventArgs.ConnectActivity once per numeric argument and stores the returned
 * string as a key whose value is a hand-assigned position from 0 to 222. Lookups through urlHeader
 * see this table only after OrderDevice has run, and each later run replaces it with a new one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents class for rendering actionService data.
    /// </summary>
    internal partial class ActionService : TreeNodeContext
    {
        /// <summary>
        /// Initializes a new instance of the ActionService class.
        /// </summary>
        internal ActionService()
        {
            // The implicit call to the parameterless TreeNodeContext constructor runs before this
            // body, so any work done there sees url and SearchClient before these assignments.
            // Every ActionService built through this constructor starts with url at 2048.
            url = 2048;
            // SearchClient starts at 256 for every new instance, whatever it held in an earlier
            // one. Changing this literal changes the starting state of all ActionService objects
            // made here, not just one.
            SearchClient = 256;
        }

        /// <summary>
        /// Builds the table that maps names to their indices.
        /// </summary>
        private static void OrderDevice()
        {
            // A new Dictionary is created on every call instead of clearing the old one, so
            // entries from an earlier run never carry over. The default string comparer is used,
            // which compares ordinally and is case-sensitive, so two strings that differ only in
            // letter case count as different keys. If ConnectActivity ever returned null, this
            // indexer would throw ArgumentNullException, and the rest of the table would not be
            // filled.
            urlHeader = new Dictionary<string, int>();
            // Each line has the same shape: the number passed to ConnectActivity picks the string,
            // and the literal on the right is the position stored for it. The indexer is used
            // rather than Add, so an existing key is overwritten instead of raising an exception.
            // For example, the string returned for 30069 is looked up later as 0.
            urlHeader[ProjectEventArgs.ConnectActivity(30069)] = 0;
            urlHeader[ProjectEventArgs.ConnectActivity(30080)] = 1;
            urlHeader[ProjectEventArgs.ConnectActivity(30093)] = 2;
            urlHeader[ProjectEventArgs.ConnectActivity(30110)] = 3;
            urlHeader[ProjectEventArgs.ConnectActivity(30131)] = 4;
            urlHeader[ProjectEventArgs.ConnectActivity(30144)] = 5;
            urlHeader[ProjectEventArgs.ConnectActivity(30159)] = 6;
            // The argument 30954 breaks the otherwise rising run of arguments, which shows that
            // positions come from the right-hand literals and not from the order or size of the
            // arguments. The string for 30954 maps to 7, between the strings for 30159 at 6 and
            // 30199 at 8.
            urlHeader[ProjectEventArgs.ConnectActivity(30954)] = 7;
            urlHeader[ProjectEventArgs.ConnectActivity(30199)] = 8;
            urlHeader[ProjectEventArgs.ConnectActivity(30218)] = 9;
            urlHeader[ProjectEventArgs.ConnectActivity(30239)] = 10;
            urlHeader[ProjectEventArgs.ConnectActivity(30256)] = 11;
            urlHeader[ProjectEventArgs.ConnectActivity(30265)] = 12;
            urlHeader[ProjectEventArgs.ConnectActivity(30276)] = 13;
            urlHeader[ProjectEventArgs.ConnectActivity(30289)] = 14;
            urlHeader[ProjectEventArgs.ConnectActivity(30302)] = 15;
            urlHeader[ProjectEventArgs.ConnectActivity(30313)] = 16;
            urlHeader[ProjectEventArgs.ConnectActivity(30322)] = 17;
            urlHeader[ProjectEventArgs.ConnectActivity(30329)] = 18;
            urlHeader[ProjectEventArgs.ConnectActivity(30336)] = 19;
            urlHeader[ProjectEventArgs.ConnectActivity(30347)] = 20;
            urlHeader[ProjectEventArgs.ConnectActivity(30356)] = 21;
            urlHeader[ProjectEventArgs.ConnectActivity(30365)] = 22;
            urlHeader[ProjectEventArgs.ConnectActivity(30372)] = 23;
            urlHeader[ProjectEventArgs.ConnectActivity(30383)] = 24;
            urlHeader[ProjectEventArgs.ConnectActivity(30394)] = 25;
            urlHeader[ProjectEventArgs.ConnectActivity(30403)] = 26;
            urlHeader[ProjectEventArgs.ConnectActivity(30414)] = 27;
            urlHeader[ProjectEventArgs.ConnectActivity(30433)] = 28;
            urlHeader[ProjectEventArgs.ConnectActivity(30442)] = 29;
            urlHeader[ProjectEventArgs.ConnectActivity(30453)] = 30;
            urlHeader[ProjectEventArgs.ConnectActivity(30468)] = 31;
            // From here to position 59, the arguments rise by three per line while the positions
            // rise by one. A lookup result therefore cannot be computed from the argument, and
            // inserting a new entry here means renumbering every later position by hand.
            urlHeader[ProjectEventArgs.ConnectActivity(30485)] = 32;
            urlHeader[ProjectEventArgs.ConnectActivity(30490)] = 33;
            urlHeader[ProjectEventArgs.ConnectActivity(30493)] = 34;
            urlHeader[ProjectEventArgs.ConnectActivity(30496)] = 35;
            urlHeader[ProjectEventArgs.ConnectActivity(30499)] = 36;
            urlHeader[ProjectEventArgs.ConnectActivity(30502)] = 37;
            urlHeader[ProjectEventArgs.ConnectActivity(30505)] = 38;
            urlHeader[ProjectEventArgs.ConnectActivity(30508)] = 39;
            urlHeader[ProjectEventArgs.ConnectActivity(30511)] = 40;
            urlHeader[ProjectEventArgs.ConnectActivity(30514)] = 41;
            urlHeader[ProjectEventArgs.ConnectActivity(30517)] = 42;
            urlHeader[ProjectEventArgs.ConnectActivity(30520)] = 43;
            urlHeader[ProjectEventArgs.ConnectActivity(30523)] = 44;
            urlHeader[ProjectEventArgs.ConnectActivity(30526)] = 45;
            urlHeader[ProjectEventArgs.ConnectActivity(30529)] = 46;
            urlHeader[ProjectEventArgs.ConnectActivity(30532)] = 47;
            urlHeader[ProjectEventArgs.ConnectActivity(30535)] = 48;
            urlHeader[ProjectEventArgs.ConnectActivity(30538)] = 49;
            urlHeader[ProjectEventArgs.ConnectActivity(30541)] = 50;
            urlHeader[ProjectEventArgs.ConnectActivity(30544)] = 51;
            urlHeader[ProjectEventArgs.ConnectActivity(30547)] = 52;
            urlHeader[ProjectEventArgs.ConnectActivity(30550)] = 53;
            urlHeader[ProjectEventArgs.ConnectActivity(30553)] = 54;
            urlHeader[ProjectEventArgs.ConnectActivity(30556)] = 55;
            urlHeader[ProjectEventArgs.ConnectActivity(30559)] = 56;
            urlHeader[ProjectEventArgs.ConnectActivity(30562)] = 57;
            urlHeader[ProjectEventArgs.ConnectActivity(30565)] = 58;
            urlHeader[ProjectEventArgs.ConnectActivity(30568)] = 59;
            urlHeader[ProjectEventArgs.ConnectActivity(30591)] = 60;
            urlHeader[ProjectEventArgs.ConnectActivity(30610)] = 61;
            urlHeader[ProjectEventArgs.ConnectActivity(30635)] = 62;
            urlHeader[ProjectEventArgs.ConnectActivity(30658)] = 63;
            urlHeader[ProjectEventArgs.ConnectActivity(31376)] = 64;
            urlHeader[ProjectEventArgs.ConnectActivity(30698)] = 65;
            urlHeader[ProjectEventArgs.ConnectActivity(30701)] = 66;
            urlHeader[ProjectEventArgs.ConnectActivity(30704)] = 67;
            // The argument 28812 lies far below its neighbours, but its string still gets position
            // 68 between 67 and 69. The same is true of 29210 at 71.
            urlHeader[ProjectEventArgs.ConnectActivity(28812)] = 68;
            urlHeader[ProjectEventArgs.ConnectActivity(30707)] = 69;
            urlHeader[ProjectEventArgs.ConnectActivity(30710)] = 70;
            urlHeader[ProjectEventArgs.ConnectActivity(29210)] = 71;
            urlHeader[ProjectEventArgs.ConnectActivity(30713)] = 72;
            urlHeader[ProjectEventArgs.ConnectActivity(30716)] = 73;
            urlHeader[ProjectEventArgs.ConnectActivity(30719)] = 74;
            urlHeader[ProjectEventArgs.ConnectActivity(30722)] = 75;
            urlHeader[ProjectEventArgs.ConnectActivity(30725)] = 76;
            urlHeader[ProjectEventArgs.ConnectActivity(30728)] = 77;
            urlHeader[ProjectEventArgs.ConnectActivity(30731)] = 78;
            urlHeader[ProjectEventArgs.ConnectActivity(30734)] = 79;
            urlHeader[ProjectEventArgs.ConnectActivity(30737)] = 80;
            urlHeader[ProjectEventArgs.ConnectActivity(30740)] = 81;
            urlHeader[ProjectEventArgs.ConnectActivity(30743)] = 82;
            urlHeader[ProjectEventArgs.ConnectActivity(30746)] = 83;
            urlHeader[ProjectEventArgs.ConnectActivity(30749)] = 84;
            urlHeader[ProjectEventArgs.ConnectActivity(30752)] = 85;
            urlHeader[ProjectEventArgs.ConnectActivity(30755)] = 86;
            urlHeader[ProjectEventArgs.ConnectActivity(30758)] = 87;
            urlHeader[ProjectEventArgs.ConnectActivity(30761)] = 88;
            urlHeader[ProjectEventArgs.ConnectActivity(30764)] = 89;
            urlHeader[ProjectEventArgs.ConnectActivity(30767)] = 90;
            urlHeader[ProjectEventArgs.ConnectActivity(30770)] = 91;
            urlHeader[ProjectEventArgs.ConnectActivity(30789)] = 92;
            urlHeader[ProjectEventArgs.ConnectActivity(30796)] = 93;
            urlHeader[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // The argument 31188 first appears here with position 95 and appears again for 97,
            // 109, 111, 112, 117 and 125. Because the indexer overwrites, an equal string from
            // each of these calls keeps only its most recent value while the method runs.
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 95;
            urlHeader[ProjectEventArgs.ConnectActivity(37162)] = 96;
            // If ConnectActivity gives the same string for 31188 as it did two lines earlier, this
            // line replaces 95 with 97. Trace: 95, then 97, then 109, 111, 112, 117 and finally
            // 125.
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 97;
            urlHeader[ProjectEventArgs.ConnectActivity(31201)] = 98;
            urlHeader[ProjectEventArgs.ConnectActivity(30909)] = 99;
            urlHeader[ProjectEventArgs.ConnectActivity(31230)] = 100;
            urlHeader[ProjectEventArgs.ConnectActivity(31311)] = 101;
            urlHeader[ProjectEventArgs.ConnectActivity(31108)] = 102;
            urlHeader[ProjectEventArgs.ConnectActivity(31121)] = 103;
            urlHeader[ProjectEventArgs.ConnectActivity(31398)] = 104;
            urlHeader[ProjectEventArgs.ConnectActivity(31328)] = 105;
            urlHeader[ProjectEventArgs.ConnectActivity(32422)] = 106;
            urlHeader[ProjectEventArgs.ConnectActivity(31029)] = 107;
            urlHeader[ProjectEventArgs.ConnectActivity(31630)] = 108;
            // This is the third assignment for 31188, moving its value from 97 to 109. Positions
            // overwritten this way end with no key pointing at them, so the dictionary can hold
            // fewer keys than the 223 positions.
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 109;
            urlHeader[ProjectEventArgs.ConnectActivity(32535)] = 110;
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 111;
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 112;
            urlHeader[ProjectEventArgs.ConnectActivity(30679)] = 113;
            urlHeader[ProjectEventArgs.ConnectActivity(30178)] = 114;
            urlHeader[ProjectEventArgs.ConnectActivity(30977)] = 115;
            urlHeader[ProjectEventArgs.ConnectActivity(31255)] = 116;
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 117;
            urlHeader[ProjectEventArgs.ConnectActivity(31095)] = 118;
            urlHeader[ProjectEventArgs.ConnectActivity(31563)] = 119;
            urlHeader[ProjectEventArgs.ConnectActivity(31419)] = 120;
            urlHeader[ProjectEventArgs.ConnectActivity(31783)] = 121;
            urlHeader[ProjectEventArgs.ConnectActivity(32887)] = 122;
            urlHeader[ProjectEventArgs.ConnectActivity(31056)] = 123;
            urlHeader[ProjectEventArgs.ConnectActivity(31708)] = 124;
            // This is the last assignment for 31188, so when the strings are equal a lookup of
            // that string after OrderDevice returns 125. The positions 95, 97, 109, 111, 112 and
            // 117 can then only be reached through some other key.
            urlHeader[ProjectEventArgs.ConnectActivity(31188)] = 125;
            urlHeader[ProjectEventArgs.ConnectActivity(33000)] = 126;
            urlHeader[ProjectEventArgs.ConnectActivity(32516)] = 127;
            urlHeader[ProjectEventArgs.ConnectActivity(30838)] = 128;
            urlHeader[ProjectEventArgs.ConnectActivity(30859)] = 129;
            urlHeader[ProjectEventArgs.ConnectActivity(30868)] = 130;
            urlHeader[ProjectEventArgs.ConnectActivity(30937)] = 131;
            urlHeader[ProjectEventArgs.ConnectActivity(30902)] = 132;
            urlHeader[ProjectEventArgs.ConnectActivity(31888)] = 133;
            urlHeader[ProjectEventArgs.ConnectActivity(30922)] = 134;
            urlHeader[ProjectEventArgs.ConnectActivity(31473)] = 135;
            urlHeader[ProjectEventArgs.ConnectActivity(32064)] = 136;
            urlHeader[ProjectEventArgs.ConnectActivity(31581)] = 137;
            urlHeader[ProjectEventArgs.ConnectActivity(31002)] = 138;
            urlHeader[ProjectEventArgs.ConnectActivity(31757)] = 139;
            // The argument 30276 was already used for position 13. When ConnectActivity returns
            // the same string both times, this line replaces 13 with 140, and no key is left
            // mapping to 13.
            urlHeader[ProjectEventArgs.ConnectActivity(30276)] = 140;
            urlHeader[ProjectEventArgs.ConnectActivity(31981)] = 141;
            urlHeader[ProjectEventArgs.ConnectActivity(31430)] = 142;
            urlHeader[ProjectEventArgs.ConnectActivity(31907)] = 143;
            urlHeader[ProjectEventArgs.ConnectActivity(31824)] = 144;
            urlHeader[ProjectEventArgs.ConnectActivity(31958)] = 145;
            urlHeader[ProjectEventArgs.ConnectActivity(32037)] = 146;
            urlHeader[ProjectEventArgs.ConnectActivity(31387)] = 147;
            urlHeader[ProjectEventArgs.ConnectActivity(31778)] = 148;
            urlHeader[ProjectEventArgs.ConnectActivity(31169)] = 149;
            urlHeader[ProjectEventArgs.ConnectActivity(31140)] = 150;
            urlHeader[ProjectEventArgs.ConnectActivity(31499)] = 151;
            urlHeader[ProjectEventArgs.ConnectActivity(31734)] = 152;
            urlHeader[ProjectEventArgs.ConnectActivity(31635)] = 153;
            urlHeader[ProjectEventArgs.ConnectActivity(31282)] = 154;
            urlHeader[ProjectEventArgs.ConnectActivity(31854)] = 155;
            urlHeader[ProjectEventArgs.ConnectActivity(31809)] = 156;
            urlHeader[ProjectEventArgs.ConnectActivity(31931)] = 157;
            urlHeader[ProjectEventArgs.ConnectActivity(31351)] = 158;
            urlHeader[ProjectEventArgs.ConnectActivity(32138)] = 159;
            urlHeader[ProjectEventArgs.ConnectActivity(32083)] = 160;
            urlHeader[ProjectEventArgs.ConnectActivity(32096)] = 161;
            urlHeader[ProjectEventArgs.ConnectActivity(32162)] = 162;
            urlHeader[ProjectEventArgs.ConnectActivity(32119)] = 163;
            urlHeader[ProjectEventArgs.ConnectActivity(32151)] = 164;
            urlHeader[ProjectEventArgs.ConnectActivity(31576)] = 165;
            urlHeader[ProjectEventArgs.ConnectActivity(32175)] = 166;
            urlHeader[ProjectEventArgs.ConnectActivity(32247)] = 167;
            urlHeader[ProjectEventArgs.ConnectActivity(32192)] = 168;
            urlHeader[ProjectEventArgs.ConnectActivity(32205)] = 169;
            urlHeader[ProjectEventArgs.ConnectActivity(32228)] = 170;
            urlHeader[ProjectEventArgs.ConnectActivity(32315)] = 171;
            urlHeader[ProjectEventArgs.ConnectActivity(32260)] = 172;
            urlHeader[ProjectEventArgs.ConnectActivity(32273)] = 173;
            urlHeader[ProjectEventArgs.ConnectActivity(32296)] = 174;
            // The arguments keep jumping back and forth, as 31802 does here between 32296 and
            // 32328. Any check of the table has to go by the right-hand positions, which keep
            // rising by one per line down to the end.
            urlHeader[ProjectEventArgs.ConnectActivity(31802)] = 175;
            urlHeader[ProjectEventArgs.ConnectActivity(32328)] = 176;
            urlHeader[ProjectEventArgs.ConnectActivity(32396)] = 177;
            urlHeader[ProjectEventArgs.ConnectActivity(32341)] = 178;
            urlHeader[ProjectEventArgs.ConnectActivity(32354)] = 179;
            urlHeader[ProjectEventArgs.ConnectActivity(32409)] = 180;
            urlHeader[ProjectEventArgs.ConnectActivity(32377)] = 181;
            urlHeader[ProjectEventArgs.ConnectActivity(32020)] = 182;
            urlHeader[ProjectEventArgs.ConnectActivity(31617)] = 183;
            urlHeader[ProjectEventArgs.ConnectActivity(32490)] = 184;
            urlHeader[ProjectEventArgs.ConnectActivity(32435)] = 185;
            urlHeader[ProjectEventArgs.ConnectActivity(32448)] = 186;
            urlHeader[ProjectEventArgs.ConnectActivity(32471)] = 187;
            urlHeader[ProjectEventArgs.ConnectActivity(32503)] = 188;
            urlHeader[ProjectEventArgs.ConnectActivity(31843)] = 189;
            urlHeader[ProjectEventArgs.ConnectActivity(31713)] = 190;
            urlHeader[ProjectEventArgs.ConnectActivity(32603)] = 191;
            urlHeader[ProjectEventArgs.ConnectActivity(32548)] = 192;
            urlHeader[ProjectEventArgs.ConnectActivity(32561)] = 193;
            urlHeader[ProjectEventArgs.ConnectActivity(32627)] = 194;
            urlHeader[ProjectEventArgs.ConnectActivity(32584)] = 195;
            // Position 222 is the largest value stored. A string that none of these calls produced
            // has no entry at all. The dictionary indexer would throw KeyNotFoundException for
            // such a string, while TryGetValue would return false.
            urlHeader[ProjectEventArgs.ConnectActivity(32616)] = 196;
            urlHeader[ProjectEventArgs.ConnectActivity(31660)] = 197;
            urlHeader[ProjectEventArgs.ConnectActivity(32640)] = 198;
            urlHeader[ProjectEventArgs.ConnectActivity(32712)] = 199;
            urlHeader[ProjectEventArgs.ConnectActivity(32657)] = 200;
            urlHeader[ProjectEventArgs.ConnectActivity(32670)] = 201;
            urlHeader[ProjectEventArgs.ConnectActivity(32693)] = 202;
            urlHeader[ProjectEventArgs.ConnectActivity(32780)] = 203;
            urlHeader[ProjectEventArgs.ConnectActivity(32725)] = 204;
            urlHeader[ProjectEventArgs.ConnectActivity(32738)] = 205;
            urlHeader[ProjectEventArgs.ConnectActivity(32761)] = 206;
            urlHeader[ProjectEventArgs.ConnectActivity(32013)] = 207;
            urlHeader[ProjectEventArgs.ConnectActivity(32793)] = 208;
            urlHeader[ProjectEventArgs.ConnectActivity(32861)] = 209;
            urlHeader[ProjectEventArgs.ConnectActivity(32806)] = 210;
            urlHeader[ProjectEventArgs.ConnectActivity(32819)] = 211;
            urlHeader[ProjectEventArgs.ConnectActivity(32874)] = 212;
            urlHeader[ProjectEventArgs.ConnectActivity(32842)] = 213;
            urlHeader[ProjectEventArgs.ConnectActivity(31875)] = 214;
            urlHeader[ProjectEventArgs.ConnectActivity(31695)] = 215;
            urlHeader[ProjectEventArgs.ConnectActivity(32955)] = 216;
            urlHeader[ProjectEventArgs.ConnectActivity(32900)] = 217;
            urlHeader[ProjectEventArgs.ConnectActivity(32913)] = 218;
            urlHeader[ProjectEventArgs.ConnectActivity(32936)] = 219;
            urlHeader[ProjectEventArgs.ConnectActivity(32968)] = 220;
            urlHeader[ProjectEventArgs.ConnectActivity(31920)] = 221;
            urlHeader[ProjectEventArgs.ConnectActivity(32981)] = 222;
        }
    }
}
