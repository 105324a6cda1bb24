/*
 * Builds lookup tables that map strings to small integers, and sets two size values on each new
 * instance. Find and ExtractClient each make a new Dictionary<string, int>, store it in a static
 * field (messageCollection or optionsSet), and fill it with keys produced by Pane.SplitSolution
 * from integer codes. The values are 0 through 222 in statement order. Both methods use the same
 * code/value pairs, so the two tables end with matching contents but are separate objects, and a
 * change to one does not reach the other. A few codes appear more than once, and because the
 * indexer setter overwrites, the last assignment for a repeated key decides its value.
 */
namespace MivaFen.Render.Win {
    using System.Collections.Generic;
    #region MenuItemToken
    internal partial class MenuItemToken : BuilderDictionary {
        #region MenuItemToken()
        /// <summary>
        /// The body runs after the BuilderDictionary constructor and after any field initializers.
        /// The values set here are therefore what a new instance starts with, unless a setter
        /// behind either member changes them. The two numbers are independent of each other and of
        /// the static tables built below.
        /// </summary>
        internal MenuItemToken() {
            // The literal 2048 is fixed at construction. Nothing here scales it from input.
            lineCount = 2048;
            ListOptions = 256;
        }
        #endregion
        #region static
        #region Find()
        /// <summary>
        /// Fills messageCollection. Each call discards the previous table and builds a new one from
        /// scratch, so calling it twice leaves one table with the same contents rather than merged
        /// or doubled entries. It is private, so only code inside MenuItemToken can call it. No
        /// arguments are read, and the result depends only on what Pane.SplitSolution returns for
        /// each code.
        /// </summary>
        private static void Find() {
            // The field is pointed at the new, empty dictionary before any entry is added, so
            // every assignment below lands in this instance. If a SplitSolution call throws, or
            // returns null (the indexer setter throws ArgumentNullException for a null key), the
            // field is left holding a partly filled table with only the entries before the failing
            // line.
            messageCollection = new Dictionary<string, int>();
            // Each value equals the statement's position, counted from zero: this first entry
            // stores 0, and the last stores 222. Keys use the dictionary's default comparer for
            // strings, which is ordinal and case-sensitive, so a lookup must match the produced
            // text exactly.
            messageCollection[Pane.SplitSolution(30069)] = 0;
            messageCollection[Pane.SplitSolution(30080)] = 1;
            messageCollection[Pane.SplitSolution(30093)] = 2;
            messageCollection[Pane.SplitSolution(30110)] = 3;
            messageCollection[Pane.SplitSolution(30131)] = 4;
            messageCollection[Pane.SplitSolution(30144)] = 5;
            messageCollection[Pane.SplitSolution(30159)] = 6;
            // The codes are not sorted. 30954 sits here between 30159 and 30199, and still gets 7
            // because values follow statement order, not code order. Reordering these lines would
            // renumber every later entry.
            messageCollection[Pane.SplitSolution(30954)] = 7;
            messageCollection[Pane.SplitSolution(30199)] = 8;
            messageCollection[Pane.SplitSolution(30218)] = 9;
            messageCollection[Pane.SplitSolution(30239)] = 10;
            messageCollection[Pane.SplitSolution(30256)] = 11;
            messageCollection[Pane.SplitSolution(30265)] = 12;
            // The string for code 30276 gets 13 here, but the same code is assigned again further
            // down with 140. After the method finishes, a lookup of this key returns 140, not 13,
            // as long as SplitSolution gives the same string for the same code.
            messageCollection[Pane.SplitSolution(30276)] = 13;
            messageCollection[Pane.SplitSolution(30289)] = 14;
            messageCollection[Pane.SplitSolution(30302)] = 15;
            messageCollection[Pane.SplitSolution(30313)] = 16;
            messageCollection[Pane.SplitSolution(30322)] = 17;
            messageCollection[Pane.SplitSolution(30329)] = 18;
            messageCollection[Pane.SplitSolution(30336)] = 19;
            messageCollection[Pane.SplitSolution(30347)] = 20;
            messageCollection[Pane.SplitSolution(30356)] = 21;
            messageCollection[Pane.SplitSolution(30365)] = 22;
            messageCollection[Pane.SplitSolution(30372)] = 23;
            messageCollection[Pane.SplitSolution(30383)] = 24;
            messageCollection[Pane.SplitSolution(30394)] = 25;
            messageCollection[Pane.SplitSolution(30403)] = 26;
            messageCollection[Pane.SplitSolution(30414)] = 27;
            messageCollection[Pane.SplitSolution(30433)] = 28;
            messageCollection[Pane.SplitSolution(30442)] = 29;
            messageCollection[Pane.SplitSolution(30453)] = 30;
            messageCollection[Pane.SplitSolution(30468)] = 31;
            messageCollection[Pane.SplitSolution(30485)] = 32;
            // From here to value 59, the codes rise in steps of 3 (30490, 30493, …, 30568) while
            // the values rise by 1. Adding a code inside this run shifts the value of every later
            // line.
            messageCollection[Pane.SplitSolution(30490)] = 33;
            messageCollection[Pane.SplitSolution(30493)] = 34;
            messageCollection[Pane.SplitSolution(30496)] = 35;
            messageCollection[Pane.SplitSolution(30499)] = 36;
            messageCollection[Pane.SplitSolution(30502)] = 37;
            messageCollection[Pane.SplitSolution(30505)] = 38;
            messageCollection[Pane.SplitSolution(30508)] = 39;
            messageCollection[Pane.SplitSolution(30511)] = 40;
            messageCollection[Pane.SplitSolution(30514)] = 41;
            messageCollection[Pane.SplitSolution(30517)] = 42;
            messageCollection[Pane.SplitSolution(30520)] = 43;
            messageCollection[Pane.SplitSolution(30523)] = 44;
            messageCollection[Pane.SplitSolution(30526)] = 45;
            messageCollection[Pane.SplitSolution(30529)] = 46;
            messageCollection[Pane.SplitSolution(30532)] = 47;
            messageCollection[Pane.SplitSolution(30535)] = 48;
            messageCollection[Pane.SplitSolution(30538)] = 49;
            messageCollection[Pane.SplitSolution(30541)] = 50;
            messageCollection[Pane.SplitSolution(30544)] = 51;
            messageCollection[Pane.SplitSolution(30547)] = 52;
            messageCollection[Pane.SplitSolution(30550)] = 53;
            messageCollection[Pane.SplitSolution(30553)] = 54;
            messageCollection[Pane.SplitSolution(30556)] = 55;
            messageCollection[Pane.SplitSolution(30559)] = 56;
            messageCollection[Pane.SplitSolution(30562)] = 57;
            messageCollection[Pane.SplitSolution(30565)] = 58;
            messageCollection[Pane.SplitSolution(30568)] = 59;
            messageCollection[Pane.SplitSolution(30591)] = 60;
            messageCollection[Pane.SplitSolution(30610)] = 61;
            messageCollection[Pane.SplitSolution(30635)] = 62;
            messageCollection[Pane.SplitSolution(30658)] = 63;
            messageCollection[Pane.SplitSolution(31376)] = 64;
            messageCollection[Pane.SplitSolution(30698)] = 65;
            messageCollection[Pane.SplitSolution(30701)] = 66;
            messageCollection[Pane.SplitSolution(30704)] = 67;
            // Code 28812 lies well below its neighbours, yet its value is 68 purely because of
            // where the line stands.
            messageCollection[Pane.SplitSolution(28812)] = 68;
            messageCollection[Pane.SplitSolution(30707)] = 69;
            messageCollection[Pane.SplitSolution(30710)] = 70;
            messageCollection[Pane.SplitSolution(29210)] = 71;
            messageCollection[Pane.SplitSolution(30713)] = 72;
            messageCollection[Pane.SplitSolution(30716)] = 73;
            messageCollection[Pane.SplitSolution(30719)] = 74;
            messageCollection[Pane.SplitSolution(30722)] = 75;
            messageCollection[Pane.SplitSolution(30725)] = 76;
            messageCollection[Pane.SplitSolution(30728)] = 77;
            messageCollection[Pane.SplitSolution(30731)] = 78;
            messageCollection[Pane.SplitSolution(30734)] = 79;
            messageCollection[Pane.SplitSolution(30737)] = 80;
            messageCollection[Pane.SplitSolution(30740)] = 81;
            messageCollection[Pane.SplitSolution(30743)] = 82;
            messageCollection[Pane.SplitSolution(30746)] = 83;
            messageCollection[Pane.SplitSolution(30749)] = 84;
            messageCollection[Pane.SplitSolution(30752)] = 85;
            messageCollection[Pane.SplitSolution(30755)] = 86;
            messageCollection[Pane.SplitSolution(30758)] = 87;
            messageCollection[Pane.SplitSolution(30761)] = 88;
            messageCollection[Pane.SplitSolution(30764)] = 89;
            messageCollection[Pane.SplitSolution(30767)] = 90;
            messageCollection[Pane.SplitSolution(30770)] = 91;
            messageCollection[Pane.SplitSolution(30789)] = 92;
            messageCollection[Pane.SplitSolution(30796)] = 93;
            messageCollection[Pane.SplitSolution(30817)] = 94;
            // The string from code 31188 is first stored with 95. The same code is assigned six
            // more times below (97, 109, 111, 112, 117, 125). Only the final write survives, so
            // this key ends at 125.
            messageCollection[Pane.SplitSolution(31188)] = 95;
            // Code 37162 is the largest in the table and gets 96 from its position between the two
            // 31188 lines.
            messageCollection[Pane.SplitSolution(37162)] = 96;
            // Second write for the 31188 key: 97 replaces 95. The indexer setter never throws on
            // an existing key, unlike Dictionary.Add, so the repeats run without error.
            messageCollection[Pane.SplitSolution(31188)] = 97;
            messageCollection[Pane.SplitSolution(31201)] = 98;
            messageCollection[Pane.SplitSolution(30909)] = 99;
            messageCollection[Pane.SplitSolution(31230)] = 100;
            messageCollection[Pane.SplitSolution(31311)] = 101;
            messageCollection[Pane.SplitSolution(31108)] = 102;
            messageCollection[Pane.SplitSolution(31121)] = 103;
            messageCollection[Pane.SplitSolution(31398)] = 104;
            messageCollection[Pane.SplitSolution(31328)] = 105;
            messageCollection[Pane.SplitSolution(32422)] = 106;
            messageCollection[Pane.SplitSolution(31029)] = 107;
            messageCollection[Pane.SplitSolution(31630)] = 108;
            // Third write for the 31188 key, now 109.
            messageCollection[Pane.SplitSolution(31188)] = 109;
            messageCollection[Pane.SplitSolution(32535)] = 110;
            messageCollection[Pane.SplitSolution(31188)] = 111;
            // Fifth write for the 31188 key, coming right after the fourth (111), so the key holds
            // 112 until the next repeat.
            messageCollection[Pane.SplitSolution(31188)] = 112;
            messageCollection[Pane.SplitSolution(30679)] = 113;
            messageCollection[Pane.SplitSolution(30178)] = 114;
            messageCollection[Pane.SplitSolution(30977)] = 115;
            messageCollection[Pane.SplitSolution(31255)] = 116;
            // Sixth write for the 31188 key, setting it to 117.
            messageCollection[Pane.SplitSolution(31188)] = 117;
            messageCollection[Pane.SplitSolution(31095)] = 118;
            messageCollection[Pane.SplitSolution(31563)] = 119;
            messageCollection[Pane.SplitSolution(31419)] = 120;
            messageCollection[Pane.SplitSolution(31783)] = 121;
            messageCollection[Pane.SplitSolution(32887)] = 122;
            messageCollection[Pane.SplitSolution(31056)] = 123;
            messageCollection[Pane.SplitSolution(31708)] = 124;
            // Last write for the 31188 key: it ends at 125. No other line stores 95, 97, 109, 111,
            // 112 or 117, so after the method returns, no entry holds those values.
            messageCollection[Pane.SplitSolution(31188)] = 125;
            messageCollection[Pane.SplitSolution(33000)] = 126;
            messageCollection[Pane.SplitSolution(32516)] = 127;
            messageCollection[Pane.SplitSolution(30838)] = 128;
            messageCollection[Pane.SplitSolution(30859)] = 129;
            messageCollection[Pane.SplitSolution(30868)] = 130;
            messageCollection[Pane.SplitSolution(30937)] = 131;
            messageCollection[Pane.SplitSolution(30902)] = 132;
            messageCollection[Pane.SplitSolution(31888)] = 133;
            messageCollection[Pane.SplitSolution(30922)] = 134;
            messageCollection[Pane.SplitSolution(31473)] = 135;
            messageCollection[Pane.SplitSolution(32064)] = 136;
            messageCollection[Pane.SplitSolution(31581)] = 137;
            messageCollection[Pane.SplitSolution(31002)] = 138;
            messageCollection[Pane.SplitSolution(31757)] = 139;
            // Repeat of code 30276. This write replaces the 13 stored earlier, so the key reads
            // 140. Together with the 31188 repeats, the 223 assignments leave at most 216 distinct
            // keys.
            messageCollection[Pane.SplitSolution(30276)] = 140;
            messageCollection[Pane.SplitSolution(31981)] = 141;
            messageCollection[Pane.SplitSolution(31430)] = 142;
            messageCollection[Pane.SplitSolution(31907)] = 143;
            messageCollection[Pane.SplitSolution(31824)] = 144;
            messageCollection[Pane.SplitSolution(31958)] = 145;
            messageCollection[Pane.SplitSolution(32037)] = 146;
            messageCollection[Pane.SplitSolution(31387)] = 147;
            messageCollection[Pane.SplitSolution(31778)] = 148;
            messageCollection[Pane.SplitSolution(31169)] = 149;
            messageCollection[Pane.SplitSolution(31140)] = 150;
            messageCollection[Pane.SplitSolution(31499)] = 151;
            messageCollection[Pane.SplitSolution(31734)] = 152;
            messageCollection[Pane.SplitSolution(31635)] = 153;
            messageCollection[Pane.SplitSolution(31282)] = 154;
            messageCollection[Pane.SplitSolution(31854)] = 155;
            messageCollection[Pane.SplitSolution(31809)] = 156;
            messageCollection[Pane.SplitSolution(31931)] = 157;
            messageCollection[Pane.SplitSolution(31351)] = 158;
            messageCollection[Pane.SplitSolution(32138)] = 159;
            messageCollection[Pane.SplitSolution(32083)] = 160;
            messageCollection[Pane.SplitSolution(32096)] = 161;
            messageCollection[Pane.SplitSolution(32162)] = 162;
            messageCollection[Pane.SplitSolution(32119)] = 163;
            messageCollection[Pane.SplitSolution(32151)] = 164;
            messageCollection[Pane.SplitSolution(31576)] = 165;
            messageCollection[Pane.SplitSolution(32175)] = 166;
            messageCollection[Pane.SplitSolution(32247)] = 167;
            messageCollection[Pane.SplitSolution(32192)] = 168;
            messageCollection[Pane.SplitSolution(32205)] = 169;
            messageCollection[Pane.SplitSolution(32228)] = 170;
            messageCollection[Pane.SplitSolution(32315)] = 171;
            messageCollection[Pane.SplitSolution(32260)] = 172;
            messageCollection[Pane.SplitSolution(32273)] = 173;
            messageCollection[Pane.SplitSolution(32296)] = 174;
            messageCollection[Pane.SplitSolution(31802)] = 175;
            messageCollection[Pane.SplitSolution(32328)] = 176;
            messageCollection[Pane.SplitSolution(32396)] = 177;
            messageCollection[Pane.SplitSolution(32341)] = 178;
            messageCollection[Pane.SplitSolution(32354)] = 179;
            messageCollection[Pane.SplitSolution(32409)] = 180;
            messageCollection[Pane.SplitSolution(32377)] = 181;
            messageCollection[Pane.SplitSolution(32020)] = 182;
            messageCollection[Pane.SplitSolution(31617)] = 183;
            messageCollection[Pane.SplitSolution(32490)] = 184;
            messageCollection[Pane.SplitSolution(32435)] = 185;
            messageCollection[Pane.SplitSolution(32448)] = 186;
            messageCollection[Pane.SplitSolution(32471)] = 187;
            messageCollection[Pane.SplitSolution(32503)] = 188;
            messageCollection[Pane.SplitSolution(31843)] = 189;
            messageCollection[Pane.SplitSolution(31713)] = 190;
            messageCollection[Pane.SplitSolution(32603)] = 191;
            messageCollection[Pane.SplitSolution(32548)] = 192;
            messageCollection[Pane.SplitSolution(32561)] = 193;
            messageCollection[Pane.SplitSolution(32627)] = 194;
            messageCollection[Pane.SplitSolution(32584)] = 195;
            messageCollection[Pane.SplitSolution(32616)] = 196;
            messageCollection[Pane.SplitSolution(31660)] = 197;
            messageCollection[Pane.SplitSolution(32640)] = 198;
            messageCollection[Pane.SplitSolution(32712)] = 199;
            messageCollection[Pane.SplitSolution(32657)] = 200;
            messageCollection[Pane.SplitSolution(32670)] = 201;
            messageCollection[Pane.SplitSolution(32693)] = 202;
            messageCollection[Pane.SplitSolution(32780)] = 203;
            messageCollection[Pane.SplitSolution(32725)] = 204;
            messageCollection[Pane.SplitSolution(32738)] = 205;
            messageCollection[Pane.SplitSolution(32761)] = 206;
            messageCollection[Pane.SplitSolution(32013)] = 207;
            messageCollection[Pane.SplitSolution(32793)] = 208;
            messageCollection[Pane.SplitSolution(32861)] = 209;
            messageCollection[Pane.SplitSolution(32806)] = 210;
            messageCollection[Pane.SplitSolution(32819)] = 211;
            messageCollection[Pane.SplitSolution(32874)] = 212;
            messageCollection[Pane.SplitSolution(32842)] = 213;
            messageCollection[Pane.SplitSolution(31875)] = 214;
            messageCollection[Pane.SplitSolution(31695)] = 215;
            messageCollection[Pane.SplitSolution(32955)] = 216;
            messageCollection[Pane.SplitSolution(32900)] = 217;
            messageCollection[Pane.SplitSolution(32913)] = 218;
            messageCollection[Pane.SplitSolution(32936)] = 219;
            messageCollection[Pane.SplitSolution(32968)] = 220;
            messageCollection[Pane.SplitSolution(31920)] = 221;
            // Final entry, value 222. A lookup of a string not among the keys is not found:
            // reading it with the indexer throws KeyNotFoundException, while TryGetValue returns
            // false.
            messageCollection[Pane.SplitSolution(32981)] = 222;
        }
        #endregion
        #region ExtractClient()
        /// <summary>
        /// Fills optionsSet by the same steps as Find, with the same codes in the same order. So
        /// once both have run, equal keys map to equal values in the two tables, given that
        /// SplitSolution gives the same string for the same code. Each call replaces optionsSet
        /// with a new table and leaves messageCollection untouched.
        /// </summary>
        private static void ExtractClient() {
            // As in Find, the static field takes the new empty dictionary before the entries go
            // in. A failure on any line leaves optionsSet partly filled up to that line.
            optionsSet = new Dictionary<string, int>();
            // The values again start at 0 and follow statement order, so an edit here must keep
            // the same ordering as Find for the two tables to keep agreeing.
            optionsSet[Pane.SplitSolution(30069)] = 0;
            optionsSet[Pane.SplitSolution(30080)] = 1;
            optionsSet[Pane.SplitSolution(30093)] = 2;
            optionsSet[Pane.SplitSolution(30110)] = 3;
            optionsSet[Pane.SplitSolution(30131)] = 4;
            optionsSet[Pane.SplitSolution(30144)] = 5;
            optionsSet[Pane.SplitSolution(30159)] = 6;
            optionsSet[Pane.SplitSolution(30954)] = 7;
            optionsSet[Pane.SplitSolution(30199)] = 8;
            optionsSet[Pane.SplitSolution(30218)] = 9;
            optionsSet[Pane.SplitSolution(30239)] = 10;
            optionsSet[Pane.SplitSolution(30256)] = 11;
            optionsSet[Pane.SplitSolution(30265)] = 12;
            // Code 30276 first gets 13 here and is overwritten with 140 at the later repeat, the
            // same as in messageCollection.
            optionsSet[Pane.SplitSolution(30276)] = 13;
            optionsSet[Pane.SplitSolution(30289)] = 14;
            optionsSet[Pane.SplitSolution(30302)] = 15;
            optionsSet[Pane.SplitSolution(30313)] = 16;
            optionsSet[Pane.SplitSolution(30322)] = 17;
            optionsSet[Pane.SplitSolution(30329)] = 18;
            optionsSet[Pane.SplitSolution(30336)] = 19;
            optionsSet[Pane.SplitSolution(30347)] = 20;
            optionsSet[Pane.SplitSolution(30356)] = 21;
            optionsSet[Pane.SplitSolution(30365)] = 22;
            optionsSet[Pane.SplitSolution(30372)] = 23;
            optionsSet[Pane.SplitSolution(30383)] = 24;
            optionsSet[Pane.SplitSolution(30394)] = 25;
            optionsSet[Pane.SplitSolution(30403)] = 26;
            optionsSet[Pane.SplitSolution(30414)] = 27;
            optionsSet[Pane.SplitSolution(30433)] = 28;
            optionsSet[Pane.SplitSolution(30442)] = 29;
            optionsSet[Pane.SplitSolution(30453)] = 30;
            optionsSet[Pane.SplitSolution(30468)] = 31;
            optionsSet[Pane.SplitSolution(30485)] = 32;
            optionsSet[Pane.SplitSolution(30490)] = 33;
            optionsSet[Pane.SplitSolution(30493)] = 34;
            optionsSet[Pane.SplitSolution(30496)] = 35;
            optionsSet[Pane.SplitSolution(30499)] = 36;
            optionsSet[Pane.SplitSolution(30502)] = 37;
            optionsSet[Pane.SplitSolution(30505)] = 38;
            optionsSet[Pane.SplitSolution(30508)] = 39;
            optionsSet[Pane.SplitSolution(30511)] = 40;
            optionsSet[Pane.SplitSolution(30514)] = 41;
            optionsSet[Pane.SplitSolution(30517)] = 42;
            optionsSet[Pane.SplitSolution(30520)] = 43;
            optionsSet[Pane.SplitSolution(30523)] = 44;
            optionsSet[Pane.SplitSolution(30526)] = 45;
            optionsSet[Pane.SplitSolution(30529)] = 46;
            optionsSet[Pane.SplitSolution(30532)] = 47;
            optionsSet[Pane.SplitSolution(30535)] = 48;
            optionsSet[Pane.SplitSolution(30538)] = 49;
            optionsSet[Pane.SplitSolution(30541)] = 50;
            optionsSet[Pane.SplitSolution(30544)] = 51;
            optionsSet[Pane.SplitSolution(30547)] = 52;
            optionsSet[Pane.SplitSolution(30550)] = 53;
            optionsSet[Pane.SplitSolution(30553)] = 54;
            optionsSet[Pane.SplitSolution(30556)] = 55;
            optionsSet[Pane.SplitSolution(30559)] = 56;
            optionsSet[Pane.SplitSolution(30562)] = 57;
            optionsSet[Pane.SplitSolution(30565)] = 58;
            optionsSet[Pane.SplitSolution(30568)] = 59;
            optionsSet[Pane.SplitSolution(30591)] = 60;
            optionsSet[Pane.SplitSolution(30610)] = 61;
            optionsSet[Pane.SplitSolution(30635)] = 62;
            optionsSet[Pane.SplitSolution(30658)] = 63;
            optionsSet[Pane.SplitSolution(31376)] = 64;
            optionsSet[Pane.SplitSolution(30698)] = 65;
            optionsSet[Pane.SplitSolution(30701)] = 66;
            optionsSet[Pane.SplitSolution(30704)] = 67;
            optionsSet[Pane.SplitSolution(28812)] = 68;
            optionsSet[Pane.SplitSolution(30707)] = 69;
            optionsSet[Pane.SplitSolution(30710)] = 70;
            optionsSet[Pane.SplitSolution(29210)] = 71;
            optionsSet[Pane.SplitSolution(30713)] = 72;
            optionsSet[Pane.SplitSolution(30716)] = 73;
            optionsSet[Pane.SplitSolution(30719)] = 74;
            optionsSet[Pane.SplitSolution(30722)] = 75;
            optionsSet[Pane.SplitSolution(30725)] = 76;
            optionsSet[Pane.SplitSolution(30728)] = 77;
            optionsSet[Pane.SplitSolution(30731)] = 78;
            optionsSet[Pane.SplitSolution(30734)] = 79;
            optionsSet[Pane.SplitSolution(30737)] = 80;
            optionsSet[Pane.SplitSolution(30740)] = 81;
            optionsSet[Pane.SplitSolution(30743)] = 82;
            optionsSet[Pane.SplitSolution(30746)] = 83;
            optionsSet[Pane.SplitSolution(30749)] = 84;
            optionsSet[Pane.SplitSolution(30752)] = 85;
            optionsSet[Pane.SplitSolution(30755)] = 86;
            optionsSet[Pane.SplitSolution(30758)] = 87;
            optionsSet[Pane.SplitSolution(30761)] = 88;
            optionsSet[Pane.SplitSolution(30764)] = 89;
            optionsSet[Pane.SplitSolution(30767)] = 90;
            optionsSet[Pane.SplitSolution(30770)] = 91;
            optionsSet[Pane.SplitSolution(30789)] = 92;
            optionsSet[Pane.SplitSolution(30796)] = 93;
            optionsSet[Pane.SplitSolution(30817)] = 94;
            // Code 31188 first gets 95 here. Its six repeats below end with 125, which is the
            // value the key keeps.
            optionsSet[Pane.SplitSolution(31188)] = 95;
            optionsSet[Pane.SplitSolution(37162)] = 96;
            // Overwrites the 31188 key with 97. The indexer setter tolerates the existing key, so
            // no exception is raised.
            optionsSet[Pane.SplitSolution(31188)] = 97;
            optionsSet[Pane.SplitSolution(31201)] = 98;
            optionsSet[Pane.SplitSolution(30909)] = 99;
            optionsSet[Pane.SplitSolution(31230)] = 100;
            optionsSet[Pane.SplitSolution(31311)] = 101;
            optionsSet[Pane.SplitSolution(31108)] = 102;
            optionsSet[Pane.SplitSolution(31121)] = 103;
            optionsSet[Pane.SplitSolution(31398)] = 104;
            optionsSet[Pane.SplitSolution(31328)] = 105;
            optionsSet[Pane.SplitSolution(32422)] = 106;
            optionsSet[Pane.SplitSolution(31029)] = 107;
            optionsSet[Pane.SplitSolution(31630)] = 108;
            optionsSet[Pane.SplitSolution(31188)] = 109;
            optionsSet[Pane.SplitSolution(32535)] = 110;
            optionsSet[Pane.SplitSolution(31188)] = 111;
            optionsSet[Pane.SplitSolution(31188)] = 112;
            optionsSet[Pane.SplitSolution(30679)] = 113;
            optionsSet[Pane.SplitSolution(30178)] = 114;
            optionsSet[Pane.SplitSolution(30977)] = 115;
            optionsSet[Pane.SplitSolution(31255)] = 116;
            // Sixth write for the 31188 key: 117, overwritten once more below.
            optionsSet[Pane.SplitSolution(31188)] = 117;
            optionsSet[Pane.SplitSolution(31095)] = 118;
            optionsSet[Pane.SplitSolution(31563)] = 119;
            optionsSet[Pane.SplitSolution(31419)] = 120;
            optionsSet[Pane.SplitSolution(31783)] = 121;
            optionsSet[Pane.SplitSolution(32887)] = 122;
            optionsSet[Pane.SplitSolution(31056)] = 123;
            optionsSet[Pane.SplitSolution(31708)] = 124;
            // Final write for the 31188 key, fixing it at 125. The values 95, 97, 109, 111, 112
            // and 117 remain in no entry of optionsSet.
            optionsSet[Pane.SplitSolution(31188)] = 125;
            optionsSet[Pane.SplitSolution(33000)] = 126;
            optionsSet[Pane.SplitSolution(32516)] = 127;
            optionsSet[Pane.SplitSolution(30838)] = 128;
            optionsSet[Pane.SplitSolution(30859)] = 129;
            optionsSet[Pane.SplitSolution(30868)] = 130;
            optionsSet[Pane.SplitSolution(30937)] = 131;
            optionsSet[Pane.SplitSolution(30902)] = 132;
            optionsSet[Pane.SplitSolution(31888)] = 133;
            optionsSet[Pane.SplitSolution(30922)] = 134;
            optionsSet[Pane.SplitSolution(31473)] = 135;
            optionsSet[Pane.SplitSolution(32064)] = 136;
            optionsSet[Pane.SplitSolution(31581)] = 137;
            optionsSet[Pane.SplitSolution(31002)] = 138;
            optionsSet[Pane.SplitSolution(31757)] = 139;
            // Second write for code 30276: 140 replaces the 13 set near the start.
            optionsSet[Pane.SplitSolution(30276)] = 140;
            optionsSet[Pane.SplitSolution(31981)] = 141;
            optionsSet[Pane.SplitSolution(31430)] = 142;
            optionsSet[Pane.SplitSolution(31907)] = 143;
            optionsSet[Pane.SplitSolution(31824)] = 144;
            optionsSet[Pane.SplitSolution(31958)] = 145;
            optionsSet[Pane.SplitSolution(32037)] = 146;
            optionsSet[Pane.SplitSolution(31387)] = 147;
            optionsSet[Pane.SplitSolution(31778)] = 148;
            optionsSet[Pane.SplitSolution(31169)] = 149;
            optionsSet[Pane.SplitSolution(31140)] = 150;
            optionsSet[Pane.SplitSolution(31499)] = 151;
            optionsSet[Pane.SplitSolution(31734)] = 152;
            optionsSet[Pane.SplitSolution(31635)] = 153;
            optionsSet[Pane.SplitSolution(31282)] = 154;
            optionsSet[Pane.SplitSolution(31854)] = 155;
            optionsSet[Pane.SplitSolution(31809)] = 156;
            optionsSet[Pane.SplitSolution(31931)] = 157;
            optionsSet[Pane.SplitSolution(31351)] = 158;
            optionsSet[Pane.SplitSolution(32138)] = 159;
            optionsSet[Pane.SplitSolution(32083)] = 160;
            optionsSet[Pane.SplitSolution(32096)] = 161;
            optionsSet[Pane.SplitSolution(32162)] = 162;
            optionsSet[Pane.SplitSolution(32119)] = 163;
            optionsSet[Pane.SplitSolution(32151)] = 164;
            optionsSet[Pane.SplitSolution(31576)] = 165;
            optionsSet[Pane.SplitSolution(32175)] = 166;
            optionsSet[Pane.SplitSolution(32247)] = 167;
            optionsSet[Pane.SplitSolution(32192)] = 168;
            optionsSet[Pane.SplitSolution(32205)] = 169;
            optionsSet[Pane.SplitSolution(32228)] = 170;
            optionsSet[Pane.SplitSolution(32315)] = 171;
            optionsSet[Pane.SplitSolution(32260)] = 172;
            optionsSet[Pane.SplitSolution(32273)] = 173;
            optionsSet[Pane.SplitSolution(32296)] = 174;
            optionsSet[Pane.SplitSolution(31802)] = 175;
            optionsSet[Pane.SplitSolution(32328)] = 176;
            optionsSet[Pane.SplitSolution(32396)] = 177;
            optionsSet[Pane.SplitSolution(32341)] = 178;
            optionsSet[Pane.SplitSolution(32354)] = 179;
            optionsSet[Pane.SplitSolution(32409)] = 180;
            optionsSet[Pane.SplitSolution(32377)] = 181;
            optionsSet[Pane.SplitSolution(32020)] = 182;
            optionsSet[Pane.SplitSolution(31617)] = 183;
            optionsSet[Pane.SplitSolution(32490)] = 184;
            optionsSet[Pane.SplitSolution(32435)] = 185;
            optionsSet[Pane.SplitSolution(32448)] = 186;
            optionsSet[Pane.SplitSolution(32471)] = 187;
            optionsSet[Pane.SplitSolution(32503)] = 188;
            optionsSet[Pane.SplitSolution(31843)] = 189;
            optionsSet[Pane.SplitSolution(31713)] = 190;
            optionsSet[Pane.SplitSolution(32603)] = 191;
            optionsSet[Pane.SplitSolution(32548)] = 192;
            optionsSet[Pane.SplitSolution(32561)] = 193;
            optionsSet[Pane.SplitSolution(32627)] = 194;
            optionsSet[Pane.SplitSolution(32584)] = 195;
            optionsSet[Pane.SplitSolution(32616)] = 196;
            optionsSet[Pane.SplitSolution(31660)] = 197;
            optionsSet[Pane.SplitSolution(32640)] = 198;
            optionsSet[Pane.SplitSolution(32712)] = 199;
            optionsSet[Pane.SplitSolution(32657)] = 200;
            optionsSet[Pane.SplitSolution(32670)] = 201;
            optionsSet[Pane.SplitSolution(32693)] = 202;
            optionsSet[Pane.SplitSolution(32780)] = 203;
            optionsSet[Pane.SplitSolution(32725)] = 204;
            optionsSet[Pane.SplitSolution(32738)] = 205;
            optionsSet[Pane.SplitSolution(32761)] = 206;
            optionsSet[Pane.SplitSolution(32013)] = 207;
            optionsSet[Pane.SplitSolution(32793)] = 208;
            optionsSet[Pane.SplitSolution(32861)] = 209;
            optionsSet[Pane.SplitSolution(32806)] = 210;
            optionsSet[Pane.SplitSolution(32819)] = 211;
            optionsSet[Pane.SplitSolution(32874)] = 212;
            optionsSet[Pane.SplitSolution(32842)] = 213;
            optionsSet[Pane.SplitSolution(31875)] = 214;
            optionsSet[Pane.SplitSolution(31695)] = 215;
            optionsSet[Pane.SplitSolution(32955)] = 216;
            optionsSet[Pane.SplitSolution(32900)] = 217;
            optionsSet[Pane.SplitSolution(32913)] = 218;
            optionsSet[Pane.SplitSolution(32936)] = 219;
            optionsSet[Pane.SplitSolution(32968)] = 220;
            optionsSet[Pane.SplitSolution(31920)] = 221;
            // Last entry, value 222, matching the final entry of messageCollection. The table
            // holds at most 216 distinct keys after the repeats collapse.
            optionsSet[Pane.SplitSolution(32981)] = 222;
        }
        #endregion
        #endregion
    }
    #endregion
}
