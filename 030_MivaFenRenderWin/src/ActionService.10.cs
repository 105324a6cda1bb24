/*
 * Builds a lookup table that pairs strings returned by ProjectEventArgs.ConnectActivity with
 * integer indexes from 0 through 222, and keeps it in a static dictionary shared by every
 * ActionService. ListIcon creates a new Dictionary<string, int> and then fills it with one indexer
 * assignment per line, so reading the field only gives results after ListIcon has run at least
 * once. The keys come from calls rather than literals, so what the table holds depends on what
 * ConnectActivity returns for each argument. Several arguments are passed more than once, so when
 * those calls give equal strings the later lines overwrite earlier ones and the table ends with
 * fewer entries than lines.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// ActionService derives from TreeNodeContext. The members shown here add only static state and
    /// a static initializer, so none of them touches instance data or base-class members.
    /// </summary>
    class ActionService : TreeNodeContext
    {
        /// <summary>
        /// The field is null until ListIcon assigns it, so an indexer or TryGetValue call before
        /// then throws NullReferenceException. Each call to ListIcon swaps in a new dictionary, and
        /// anyone still holding a reference to the old one keeps seeing the previous table
        /// unchanged.
        /// </summary>
        private static Dictionary<string, int> colorCollection;
        /// <summary>
        /// Fills the whole table in one pass. It takes no arguments and returns nothing, so the
        /// result exists only in colorCollection. No comparer is passed, so keys are compared with
        /// the default string equality, which is ordinal and case-sensitive: two strings that
        /// differ only in letter case become separate keys.
        /// </summary>
        private static void ListIcon()
        {
            // The dictionary is created before any assignment, so a repeated call starts from
            // empty instead of merging with the last table. No initial capacity is given, so the
            // dictionary resizes as entries are added.
            colorCollection = new Dictionary<string, int>();
            // Each line uses the indexer setter rather than Add, so a key that is already present
            // is overwritten instead of raising ArgumentException. A null string from
            // ConnectActivity would still throw ArgumentNullException and stop the fill partway
            // through. Values begin at 0 on this line and rise by one on each following line.
            colorCollection[ProjectEventArgs.ConnectActivity(30069)] = 0;
            colorCollection[ProjectEventArgs.ConnectActivity(30080)] = 1;
            colorCollection[ProjectEventArgs.ConnectActivity(30093)] = 2;
            colorCollection[ProjectEventArgs.ConnectActivity(30110)] = 3;
            colorCollection[ProjectEventArgs.ConnectActivity(30131)] = 4;
            colorCollection[ProjectEventArgs.ConnectActivity(30144)] = 5;
            colorCollection[ProjectEventArgs.ConnectActivity(30159)] = 6;
            colorCollection[ProjectEventArgs.ConnectActivity(30954)] = 7;
            colorCollection[ProjectEventArgs.ConnectActivity(30199)] = 8;
            colorCollection[ProjectEventArgs.ConnectActivity(30218)] = 9;
            colorCollection[ProjectEventArgs.ConnectActivity(30239)] = 10;
            colorCollection[ProjectEventArgs.ConnectActivity(30256)] = 11;
            colorCollection[ProjectEventArgs.ConnectActivity(30265)] = 12;
            colorCollection[ProjectEventArgs.ConnectActivity(30276)] = 13;
            colorCollection[ProjectEventArgs.ConnectActivity(30289)] = 14;
            colorCollection[ProjectEventArgs.ConnectActivity(30302)] = 15;
            colorCollection[ProjectEventArgs.ConnectActivity(30313)] = 16;
            colorCollection[ProjectEventArgs.ConnectActivity(30322)] = 17;
            colorCollection[ProjectEventArgs.ConnectActivity(30329)] = 18;
            colorCollection[ProjectEventArgs.ConnectActivity(30336)] = 19;
            colorCollection[ProjectEventArgs.ConnectActivity(30347)] = 20;
            colorCollection[ProjectEventArgs.ConnectActivity(30356)] = 21;
            colorCollection[ProjectEventArgs.ConnectActivity(30365)] = 22;
            colorCollection[ProjectEventArgs.ConnectActivity(30372)] = 23;
            colorCollection[ProjectEventArgs.ConnectActivity(30383)] = 24;
            colorCollection[ProjectEventArgs.ConnectActivity(30394)] = 25;
            colorCollection[ProjectEventArgs.ConnectActivity(30403)] = 26;
            colorCollection[ProjectEventArgs.ConnectActivity(30414)] = 27;
            colorCollection[ProjectEventArgs.ConnectActivity(30433)] = 28;
            colorCollection[ProjectEventArgs.ConnectActivity(30442)] = 29;
            colorCollection[ProjectEventArgs.ConnectActivity(30453)] = 30;
            colorCollection[ProjectEventArgs.ConnectActivity(30468)] = 31;
            colorCollection[ProjectEventArgs.ConnectActivity(30485)] = 32;
            colorCollection[ProjectEventArgs.ConnectActivity(30490)] = 33;
            colorCollection[ProjectEventArgs.ConnectActivity(30493)] = 34;
            colorCollection[ProjectEventArgs.ConnectActivity(30496)] = 35;
            colorCollection[ProjectEventArgs.ConnectActivity(30499)] = 36;
            colorCollection[ProjectEventArgs.ConnectActivity(30502)] = 37;
            colorCollection[ProjectEventArgs.ConnectActivity(30505)] = 38;
            colorCollection[ProjectEventArgs.ConnectActivity(30508)] = 39;
            colorCollection[ProjectEventArgs.ConnectActivity(30511)] = 40;
            colorCollection[ProjectEventArgs.ConnectActivity(30514)] = 41;
            colorCollection[ProjectEventArgs.ConnectActivity(30517)] = 42;
            colorCollection[ProjectEventArgs.ConnectActivity(30520)] = 43;
            colorCollection[ProjectEventArgs.ConnectActivity(30523)] = 44;
            colorCollection[ProjectEventArgs.ConnectActivity(30526)] = 45;
            colorCollection[ProjectEventArgs.ConnectActivity(30529)] = 46;
            // Each stored value equals the line's position in the sequence, counting from 0. If a
            // line is inserted or removed in the middle, every later value shifts by one, and any
            // index obtained earlier would then point to a different key.
            colorCollection[ProjectEventArgs.ConnectActivity(30532)] = 47;
            colorCollection[ProjectEventArgs.ConnectActivity(30535)] = 48;
            colorCollection[ProjectEventArgs.ConnectActivity(30538)] = 49;
            colorCollection[ProjectEventArgs.ConnectActivity(30541)] = 50;
            colorCollection[ProjectEventArgs.ConnectActivity(30544)] = 51;
            colorCollection[ProjectEventArgs.ConnectActivity(30547)] = 52;
            colorCollection[ProjectEventArgs.ConnectActivity(30550)] = 53;
            colorCollection[ProjectEventArgs.ConnectActivity(30553)] = 54;
            colorCollection[ProjectEventArgs.ConnectActivity(30556)] = 55;
            colorCollection[ProjectEventArgs.ConnectActivity(30559)] = 56;
            colorCollection[ProjectEventArgs.ConnectActivity(30562)] = 57;
            colorCollection[ProjectEventArgs.ConnectActivity(30565)] = 58;
            colorCollection[ProjectEventArgs.ConnectActivity(30568)] = 59;
            colorCollection[ProjectEventArgs.ConnectActivity(30591)] = 60;
            colorCollection[ProjectEventArgs.ConnectActivity(30610)] = 61;
            colorCollection[ProjectEventArgs.ConnectActivity(30635)] = 62;
            colorCollection[ProjectEventArgs.ConnectActivity(30658)] = 63;
            colorCollection[ProjectEventArgs.ConnectActivity(31376)] = 64;
            colorCollection[ProjectEventArgs.ConnectActivity(30698)] = 65;
            colorCollection[ProjectEventArgs.ConnectActivity(30701)] = 66;
            colorCollection[ProjectEventArgs.ConnectActivity(30704)] = 67;
            colorCollection[ProjectEventArgs.ConnectActivity(28812)] = 68;
            colorCollection[ProjectEventArgs.ConnectActivity(30707)] = 69;
            colorCollection[ProjectEventArgs.ConnectActivity(30710)] = 70;
            colorCollection[ProjectEventArgs.ConnectActivity(29210)] = 71;
            colorCollection[ProjectEventArgs.ConnectActivity(30713)] = 72;
            colorCollection[ProjectEventArgs.ConnectActivity(30716)] = 73;
            colorCollection[ProjectEventArgs.ConnectActivity(30719)] = 74;
            colorCollection[ProjectEventArgs.ConnectActivity(30722)] = 75;
            colorCollection[ProjectEventArgs.ConnectActivity(30725)] = 76;
            colorCollection[ProjectEventArgs.ConnectActivity(30728)] = 77;
            colorCollection[ProjectEventArgs.ConnectActivity(30731)] = 78;
            colorCollection[ProjectEventArgs.ConnectActivity(30734)] = 79;
            colorCollection[ProjectEventArgs.ConnectActivity(30737)] = 80;
            colorCollection[ProjectEventArgs.ConnectActivity(30740)] = 81;
            colorCollection[ProjectEventArgs.ConnectActivity(30743)] = 82;
            colorCollection[ProjectEventArgs.ConnectActivity(30746)] = 83;
            colorCollection[ProjectEventArgs.ConnectActivity(30749)] = 84;
            colorCollection[ProjectEventArgs.ConnectActivity(30752)] = 85;
            colorCollection[ProjectEventArgs.ConnectActivity(30755)] = 86;
            colorCollection[ProjectEventArgs.ConnectActivity(30758)] = 87;
            colorCollection[ProjectEventArgs.ConnectActivity(30761)] = 88;
            colorCollection[ProjectEventArgs.ConnectActivity(30764)] = 89;
            colorCollection[ProjectEventArgs.ConnectActivity(30767)] = 90;
            colorCollection[ProjectEventArgs.ConnectActivity(30770)] = 91;
            colorCollection[ProjectEventArgs.ConnectActivity(30789)] = 92;
            colorCollection[ProjectEventArgs.ConnectActivity(30796)] = 93;
            colorCollection[ProjectEventArgs.ConnectActivity(30817)] = 94;
            // Argument 31188 is first used here, with value 95, and is passed again for values 97,
            // 109, 111, 112, 117 and 125. If every call with 31188 returns the same string, each
            // later line replaces the earlier value, so only the last one stays reachable through
            // that key.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 95;
            colorCollection[ProjectEventArgs.ConnectActivity(37162)] = 96;
            // This is the second use of 31188. If it returns the same string as before, the
            // mapping changes from 95 to 97 and the dictionary count stays the same, because the
            // indexer replaces the value in place.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 97;
            colorCollection[ProjectEventArgs.ConnectActivity(31201)] = 98;
            colorCollection[ProjectEventArgs.ConnectActivity(30909)] = 99;
            colorCollection[ProjectEventArgs.ConnectActivity(31230)] = 100;
            colorCollection[ProjectEventArgs.ConnectActivity(31311)] = 101;
            colorCollection[ProjectEventArgs.ConnectActivity(31108)] = 102;
            colorCollection[ProjectEventArgs.ConnectActivity(31121)] = 103;
            colorCollection[ProjectEventArgs.ConnectActivity(31398)] = 104;
            colorCollection[ProjectEventArgs.ConnectActivity(31328)] = 105;
            colorCollection[ProjectEventArgs.ConnectActivity(32422)] = 106;
            colorCollection[ProjectEventArgs.ConnectActivity(31029)] = 107;
            colorCollection[ProjectEventArgs.ConnectActivity(31630)] = 108;
            // Another repeat of 31188. If the results are equal, the key moves from 97 to 109, and
            // neither 95 nor 97 can be found by looking up a string any more.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 109;
            colorCollection[ProjectEventArgs.ConnectActivity(32535)] = 110;
            // Two lines in a row use the same argument. If they return equal strings, value 111 is
            // replaced straight away by 112 on the next line.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 111;
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 112;
            colorCollection[ProjectEventArgs.ConnectActivity(30679)] = 113;
            colorCollection[ProjectEventArgs.ConnectActivity(30178)] = 114;
            colorCollection[ProjectEventArgs.ConnectActivity(30977)] = 115;
            colorCollection[ProjectEventArgs.ConnectActivity(31255)] = 116;
            // Another use of 31188. If the results are equal, the key now maps to 117, but that
            // value is overwritten again further down.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 117;
            colorCollection[ProjectEventArgs.ConnectActivity(31095)] = 118;
            colorCollection[ProjectEventArgs.ConnectActivity(31563)] = 119;
            colorCollection[ProjectEventArgs.ConnectActivity(31419)] = 120;
            colorCollection[ProjectEventArgs.ConnectActivity(31783)] = 121;
            colorCollection[ProjectEventArgs.ConnectActivity(32887)] = 122;
            colorCollection[ProjectEventArgs.ConnectActivity(31056)] = 123;
            colorCollection[ProjectEventArgs.ConnectActivity(31708)] = 124;
            // This is the last use of 31188. If the results are equal, 125 is the value a lookup
            // on that string finally returns.
            colorCollection[ProjectEventArgs.ConnectActivity(31188)] = 125;
            colorCollection[ProjectEventArgs.ConnectActivity(33000)] = 126;
            colorCollection[ProjectEventArgs.ConnectActivity(32516)] = 127;
            colorCollection[ProjectEventArgs.ConnectActivity(30838)] = 128;
            colorCollection[ProjectEventArgs.ConnectActivity(30859)] = 129;
            colorCollection[ProjectEventArgs.ConnectActivity(30868)] = 130;
            colorCollection[ProjectEventArgs.ConnectActivity(30937)] = 131;
            colorCollection[ProjectEventArgs.ConnectActivity(30902)] = 132;
            colorCollection[ProjectEventArgs.ConnectActivity(31888)] = 133;
            colorCollection[ProjectEventArgs.ConnectActivity(30922)] = 134;
            colorCollection[ProjectEventArgs.ConnectActivity(31473)] = 135;
            colorCollection[ProjectEventArgs.ConnectActivity(32064)] = 136;
            colorCollection[ProjectEventArgs.ConnectActivity(31581)] = 137;
            colorCollection[ProjectEventArgs.ConnectActivity(31002)] = 138;
            colorCollection[ProjectEventArgs.ConnectActivity(31757)] = 139;
            // Argument 30276 was already used for value 13. If both calls give the same string,
            // this line moves the key to 140 and value 13 can no longer be reached by lookup.
            colorCollection[ProjectEventArgs.ConnectActivity(30276)] = 140;
            colorCollection[ProjectEventArgs.ConnectActivity(31981)] = 141;
            colorCollection[ProjectEventArgs.ConnectActivity(31430)] = 142;
            colorCollection[ProjectEventArgs.ConnectActivity(31907)] = 143;
            colorCollection[ProjectEventArgs.ConnectActivity(31824)] = 144;
            colorCollection[ProjectEventArgs.ConnectActivity(31958)] = 145;
            colorCollection[ProjectEventArgs.ConnectActivity(32037)] = 146;
            colorCollection[ProjectEventArgs.ConnectActivity(31387)] = 147;
            colorCollection[ProjectEventArgs.ConnectActivity(31778)] = 148;
            colorCollection[ProjectEventArgs.ConnectActivity(31169)] = 149;
            colorCollection[ProjectEventArgs.ConnectActivity(31140)] = 150;
            colorCollection[ProjectEventArgs.ConnectActivity(31499)] = 151;
            colorCollection[ProjectEventArgs.ConnectActivity(31734)] = 152;
            colorCollection[ProjectEventArgs.ConnectActivity(31635)] = 153;
            colorCollection[ProjectEventArgs.ConnectActivity(31282)] = 154;
            colorCollection[ProjectEventArgs.ConnectActivity(31854)] = 155;
            colorCollection[ProjectEventArgs.ConnectActivity(31809)] = 156;
            colorCollection[ProjectEventArgs.ConnectActivity(31931)] = 157;
            colorCollection[ProjectEventArgs.ConnectActivity(31351)] = 158;
            colorCollection[ProjectEventArgs.ConnectActivity(32138)] = 159;
            colorCollection[ProjectEventArgs.ConnectActivity(32083)] = 160;
            colorCollection[ProjectEventArgs.ConnectActivity(32096)] = 161;
            colorCollection[ProjectEventArgs.ConnectActivity(32162)] = 162;
            colorCollection[ProjectEventArgs.ConnectActivity(32119)] = 163;
            colorCollection[ProjectEventArgs.ConnectActivity(32151)] = 164;
            colorCollection[ProjectEventArgs.ConnectActivity(31576)] = 165;
            colorCollection[ProjectEventArgs.ConnectActivity(32175)] = 166;
            // TryGetValue on a string that is not in the table returns false and sets the out
            // value to 0. Since 0 is also the valid index of the first entry, a caller must check
            // the returned bool rather than the value.
            colorCollection[ProjectEventArgs.ConnectActivity(32247)] = 167;
            colorCollection[ProjectEventArgs.ConnectActivity(32192)] = 168;
            colorCollection[ProjectEventArgs.ConnectActivity(32205)] = 169;
            colorCollection[ProjectEventArgs.ConnectActivity(32228)] = 170;
            colorCollection[ProjectEventArgs.ConnectActivity(32315)] = 171;
            colorCollection[ProjectEventArgs.ConnectActivity(32260)] = 172;
            colorCollection[ProjectEventArgs.ConnectActivity(32273)] = 173;
            colorCollection[ProjectEventArgs.ConnectActivity(32296)] = 174;
            colorCollection[ProjectEventArgs.ConnectActivity(31802)] = 175;
            colorCollection[ProjectEventArgs.ConnectActivity(32328)] = 176;
            colorCollection[ProjectEventArgs.ConnectActivity(32396)] = 177;
            colorCollection[ProjectEventArgs.ConnectActivity(32341)] = 178;
            colorCollection[ProjectEventArgs.ConnectActivity(32354)] = 179;
            colorCollection[ProjectEventArgs.ConnectActivity(32409)] = 180;
            colorCollection[ProjectEventArgs.ConnectActivity(32377)] = 181;
            colorCollection[ProjectEventArgs.ConnectActivity(32020)] = 182;
            colorCollection[ProjectEventArgs.ConnectActivity(31617)] = 183;
            colorCollection[ProjectEventArgs.ConnectActivity(32490)] = 184;
            colorCollection[ProjectEventArgs.ConnectActivity(32435)] = 185;
            colorCollection[ProjectEventArgs.ConnectActivity(32448)] = 186;
            colorCollection[ProjectEventArgs.ConnectActivity(32471)] = 187;
            colorCollection[ProjectEventArgs.ConnectActivity(32503)] = 188;
            colorCollection[ProjectEventArgs.ConnectActivity(31843)] = 189;
            colorCollection[ProjectEventArgs.ConnectActivity(31713)] = 190;
            colorCollection[ProjectEventArgs.ConnectActivity(32603)] = 191;
            colorCollection[ProjectEventArgs.ConnectActivity(32548)] = 192;
            colorCollection[ProjectEventArgs.ConnectActivity(32561)] = 193;
            colorCollection[ProjectEventArgs.ConnectActivity(32627)] = 194;
            colorCollection[ProjectEventArgs.ConnectActivity(32584)] = 195;
            colorCollection[ProjectEventArgs.ConnectActivity(32616)] = 196;
            colorCollection[ProjectEventArgs.ConnectActivity(31660)] = 197;
            colorCollection[ProjectEventArgs.ConnectActivity(32640)] = 198;
            colorCollection[ProjectEventArgs.ConnectActivity(32712)] = 199;
            colorCollection[ProjectEventArgs.ConnectActivity(32657)] = 200;
            colorCollection[ProjectEventArgs.ConnectActivity(32670)] = 201;
            colorCollection[ProjectEventArgs.ConnectActivity(32693)] = 202;
            colorCollection[ProjectEventArgs.ConnectActivity(32780)] = 203;
            colorCollection[ProjectEventArgs.ConnectActivity(32725)] = 204;
            colorCollection[ProjectEventArgs.ConnectActivity(32738)] = 205;
            colorCollection[ProjectEventArgs.ConnectActivity(32761)] = 206;
            colorCollection[ProjectEventArgs.ConnectActivity(32013)] = 207;
            colorCollection[ProjectEventArgs.ConnectActivity(32793)] = 208;
            colorCollection[ProjectEventArgs.ConnectActivity(32861)] = 209;
            colorCollection[ProjectEventArgs.ConnectActivity(32806)] = 210;
            colorCollection[ProjectEventArgs.ConnectActivity(32819)] = 211;
            colorCollection[ProjectEventArgs.ConnectActivity(32874)] = 212;
            colorCollection[ProjectEventArgs.ConnectActivity(32842)] = 213;
            colorCollection[ProjectEventArgs.ConnectActivity(31875)] = 214;
            colorCollection[ProjectEventArgs.ConnectActivity(31695)] = 215;
            colorCollection[ProjectEventArgs.ConnectActivity(32955)] = 216;
            colorCollection[ProjectEventArgs.ConnectActivity(32900)] = 217;
            colorCollection[ProjectEventArgs.ConnectActivity(32913)] = 218;
            colorCollection[ProjectEventArgs.ConnectActivity(32936)] = 219;
            colorCollection[ProjectEventArgs.ConnectActivity(32968)] = 220;
            colorCollection[ProjectEventArgs.ConnectActivity(31920)] = 221;
            // This is the final entry, value 222. After all 223 assignments, the dictionary holds
            // at most 216 keys if repeated arguments return equal strings, because 31188 repeats
            // six times and 30276 repeats once. The stored values then run from 0 to 222 with gaps
            // at 13, 95, 97, 109, 111, 112 and 117. The count is lower still if different
            // arguments happen to return equal strings.
            colorCollection[ProjectEventArgs.ConnectActivity(32981)] = 222;
        }
    }
}
