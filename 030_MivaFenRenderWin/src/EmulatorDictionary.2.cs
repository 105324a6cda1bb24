/*
 * Sets two numeric members to fixed values when an instance is created, and separately fills the
 * shared static string-to-int dictionary lastCategory. UnregisterIcon replaces lastCategory with a
 * new dictionary and then writes one entry per statement. Each key is the string that
 * ToolboxTable.ConnectConfig returns for an integer argument, and each value is that statement's
 * position in the sequence, from 0 through 222. The dictionary indexer overwrites existing keys,
 * so a key produced more than once keeps only the last value written. The constructor and
 * UnregisterIcon share no state in this file, so neither depends on the other having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Takes no arguments, so every instance starts with the same two values until other code
        /// changes them. addressDisposed becomes 2048, which is 2 to the 11th, and AddActivator
        /// becomes 256, which is 2 to the 8th.
        /// </summary>
        internal EmulatorDictionary()
        {
            // These two assignments complete before the constructor returns, so any code that gets
            // a fresh instance reads 2048 and 256 here.
            addressDisposed = 2048;
            AddActivator = 256;
        }

        /// <summary>
        /// Static, so it fills one dictionary shared by the whole class rather than one per
        /// instance. Each call rebuilds lastCategory from nothing rather than adding to what an
        /// earlier call left, so calling it twice produces the same mapping as calling it once, as
        /// long as ConnectConfig returns the same strings each time.
        /// </summary>
        private static void UnregisterIcon()
        {
            // Assigning a new instance, rather than clearing the old one, drops every entry from
            // any earlier call. The default comparer for string keys is ordinal and
            // case-sensitive, so two keys that differ only in letter case count as separate
            // entries.
            lastCategory = new Dictionary<string, int>();
            // The first value written is 0, and each later statement adds one. If ConnectConfig
            // returns null, the Dictionary indexer throws ArgumentNullException. The statements
            // after it then never run, and lastCategory keeps only the entries written before the
            // failure.
            lastCategory[ToolboxTable.ConnectConfig(30069)] = 0;
            lastCategory[ToolboxTable.ConnectConfig(30080)] = 1;
            lastCategory[ToolboxTable.ConnectConfig(30093)] = 2;
            lastCategory[ToolboxTable.ConnectConfig(30110)] = 3;
            lastCategory[ToolboxTable.ConnectConfig(30131)] = 4;
            lastCategory[ToolboxTable.ConnectConfig(30144)] = 5;
            lastCategory[ToolboxTable.ConnectConfig(30159)] = 6;
            // The value comes from the statement's position, not from the size of the argument.
            // For example, 30954 gets 7 here while the smaller 30199 on the next statement gets 8.
            // Reordering these lines would change which value each key receives.
            lastCategory[ToolboxTable.ConnectConfig(30954)] = 7;
            lastCategory[ToolboxTable.ConnectConfig(30199)] = 8;
            lastCategory[ToolboxTable.ConnectConfig(30218)] = 9;
            lastCategory[ToolboxTable.ConnectConfig(30239)] = 10;
            lastCategory[ToolboxTable.ConnectConfig(30256)] = 11;
            lastCategory[ToolboxTable.ConnectConfig(30265)] = 12;
            lastCategory[ToolboxTable.ConnectConfig(30276)] = 13;
            lastCategory[ToolboxTable.ConnectConfig(30289)] = 14;
            lastCategory[ToolboxTable.ConnectConfig(30302)] = 15;
            lastCategory[ToolboxTable.ConnectConfig(30313)] = 16;
            lastCategory[ToolboxTable.ConnectConfig(30322)] = 17;
            lastCategory[ToolboxTable.ConnectConfig(30329)] = 18;
            lastCategory[ToolboxTable.ConnectConfig(30336)] = 19;
            lastCategory[ToolboxTable.ConnectConfig(30347)] = 20;
            lastCategory[ToolboxTable.ConnectConfig(30356)] = 21;
            lastCategory[ToolboxTable.ConnectConfig(30365)] = 22;
            lastCategory[ToolboxTable.ConnectConfig(30372)] = 23;
            lastCategory[ToolboxTable.ConnectConfig(30383)] = 24;
            lastCategory[ToolboxTable.ConnectConfig(30394)] = 25;
            lastCategory[ToolboxTable.ConnectConfig(30403)] = 26;
            lastCategory[ToolboxTable.ConnectConfig(30414)] = 27;
            lastCategory[ToolboxTable.ConnectConfig(30433)] = 28;
            lastCategory[ToolboxTable.ConnectConfig(30442)] = 29;
            lastCategory[ToolboxTable.ConnectConfig(30453)] = 30;
            lastCategory[ToolboxTable.ConnectConfig(30468)] = 31;
            lastCategory[ToolboxTable.ConnectConfig(30485)] = 32;
            lastCategory[ToolboxTable.ConnectConfig(30490)] = 33;
            lastCategory[ToolboxTable.ConnectConfig(30493)] = 34;
            lastCategory[ToolboxTable.ConnectConfig(30496)] = 35;
            lastCategory[ToolboxTable.ConnectConfig(30499)] = 36;
            lastCategory[ToolboxTable.ConnectConfig(30502)] = 37;
            lastCategory[ToolboxTable.ConnectConfig(30505)] = 38;
            lastCategory[ToolboxTable.ConnectConfig(30508)] = 39;
            lastCategory[ToolboxTable.ConnectConfig(30511)] = 40;
            lastCategory[ToolboxTable.ConnectConfig(30514)] = 41;
            lastCategory[ToolboxTable.ConnectConfig(30517)] = 42;
            lastCategory[ToolboxTable.ConnectConfig(30520)] = 43;
            lastCategory[ToolboxTable.ConnectConfig(30523)] = 44;
            lastCategory[ToolboxTable.ConnectConfig(30526)] = 45;
            lastCategory[ToolboxTable.ConnectConfig(30529)] = 46;
            lastCategory[ToolboxTable.ConnectConfig(30532)] = 47;
            lastCategory[ToolboxTable.ConnectConfig(30535)] = 48;
            lastCategory[ToolboxTable.ConnectConfig(30538)] = 49;
            lastCategory[ToolboxTable.ConnectConfig(30541)] = 50;
            lastCategory[ToolboxTable.ConnectConfig(30544)] = 51;
            lastCategory[ToolboxTable.ConnectConfig(30547)] = 52;
            lastCategory[ToolboxTable.ConnectConfig(30550)] = 53;
            lastCategory[ToolboxTable.ConnectConfig(30553)] = 54;
            lastCategory[ToolboxTable.ConnectConfig(30556)] = 55;
            lastCategory[ToolboxTable.ConnectConfig(30559)] = 56;
            lastCategory[ToolboxTable.ConnectConfig(30562)] = 57;
            lastCategory[ToolboxTable.ConnectConfig(30565)] = 58;
            lastCategory[ToolboxTable.ConnectConfig(30568)] = 59;
            lastCategory[ToolboxTable.ConnectConfig(30591)] = 60;
            lastCategory[ToolboxTable.ConnectConfig(30610)] = 61;
            lastCategory[ToolboxTable.ConnectConfig(30635)] = 62;
            lastCategory[ToolboxTable.ConnectConfig(30658)] = 63;
            // The same position rule applies: 31376 gets 64, although the arguments just before
            // and after it are lower, around 30658 and 30698.
            lastCategory[ToolboxTable.ConnectConfig(31376)] = 64;
            lastCategory[ToolboxTable.ConnectConfig(30698)] = 65;
            lastCategory[ToolboxTable.ConnectConfig(30701)] = 66;
            lastCategory[ToolboxTable.ConnectConfig(30704)] = 67;
            // 28812 is well below its neighbours but still takes the next value in sequence, 68,
            // because only its place in the list counts.
            lastCategory[ToolboxTable.ConnectConfig(28812)] = 68;
            lastCategory[ToolboxTable.ConnectConfig(30707)] = 69;
            lastCategory[ToolboxTable.ConnectConfig(30710)] = 70;
            lastCategory[ToolboxTable.ConnectConfig(29210)] = 71;
            lastCategory[ToolboxTable.ConnectConfig(30713)] = 72;
            lastCategory[ToolboxTable.ConnectConfig(30716)] = 73;
            lastCategory[ToolboxTable.ConnectConfig(30719)] = 74;
            lastCategory[ToolboxTable.ConnectConfig(30722)] = 75;
            lastCategory[ToolboxTable.ConnectConfig(30725)] = 76;
            lastCategory[ToolboxTable.ConnectConfig(30728)] = 77;
            lastCategory[ToolboxTable.ConnectConfig(30731)] = 78;
            lastCategory[ToolboxTable.ConnectConfig(30734)] = 79;
            lastCategory[ToolboxTable.ConnectConfig(30737)] = 80;
            lastCategory[ToolboxTable.ConnectConfig(30740)] = 81;
            lastCategory[ToolboxTable.ConnectConfig(30743)] = 82;
            lastCategory[ToolboxTable.ConnectConfig(30746)] = 83;
            lastCategory[ToolboxTable.ConnectConfig(30749)] = 84;
            lastCategory[ToolboxTable.ConnectConfig(30752)] = 85;
            lastCategory[ToolboxTable.ConnectConfig(30755)] = 86;
            lastCategory[ToolboxTable.ConnectConfig(30758)] = 87;
            lastCategory[ToolboxTable.ConnectConfig(30761)] = 88;
            lastCategory[ToolboxTable.ConnectConfig(30764)] = 89;
            lastCategory[ToolboxTable.ConnectConfig(30767)] = 90;
            lastCategory[ToolboxTable.ConnectConfig(30770)] = 91;
            lastCategory[ToolboxTable.ConnectConfig(30789)] = 92;
            lastCategory[ToolboxTable.ConnectConfig(30796)] = 93;
            lastCategory[ToolboxTable.ConnectConfig(30817)] = 94;
            // This is the first write for the key from argument 31188, and it stores 95. The key
            // appears again further down, so 95 does not survive the method.
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 95;
            lastCategory[ToolboxTable.ConnectConfig(37162)] = 96;
            // This writes the same key as two statements above. The indexer replaces 95 with 97
            // and does not add a second entry, so the Count stays the same as before this line.
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 97;
            lastCategory[ToolboxTable.ConnectConfig(31201)] = 98;
            lastCategory[ToolboxTable.ConnectConfig(30909)] = 99;
            lastCategory[ToolboxTable.ConnectConfig(31230)] = 100;
            lastCategory[ToolboxTable.ConnectConfig(31311)] = 101;
            lastCategory[ToolboxTable.ConnectConfig(31108)] = 102;
            lastCategory[ToolboxTable.ConnectConfig(31121)] = 103;
            lastCategory[ToolboxTable.ConnectConfig(31398)] = 104;
            lastCategory[ToolboxTable.ConnectConfig(31328)] = 105;
            lastCategory[ToolboxTable.ConnectConfig(32422)] = 106;
            lastCategory[ToolboxTable.ConnectConfig(31029)] = 107;
            lastCategory[ToolboxTable.ConnectConfig(31630)] = 108;
            // The 31188 key is written again, now with 109. The next two writes for the same
            // argument raise it to 111 and then 112.
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 109;
            lastCategory[ToolboxTable.ConnectConfig(32535)] = 110;
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 111;
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 112;
            lastCategory[ToolboxTable.ConnectConfig(30679)] = 113;
            lastCategory[ToolboxTable.ConnectConfig(30178)] = 114;
            lastCategory[ToolboxTable.ConnectConfig(30977)] = 115;
            lastCategory[ToolboxTable.ConnectConfig(31255)] = 116;
            // Another write for the 31188 key, replacing 112 with 117. One more write for it
            // follows.
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 117;
            lastCategory[ToolboxTable.ConnectConfig(31095)] = 118;
            lastCategory[ToolboxTable.ConnectConfig(31563)] = 119;
            lastCategory[ToolboxTable.ConnectConfig(31419)] = 120;
            lastCategory[ToolboxTable.ConnectConfig(31783)] = 121;
            lastCategory[ToolboxTable.ConnectConfig(32887)] = 122;
            lastCategory[ToolboxTable.ConnectConfig(31056)] = 123;
            lastCategory[ToolboxTable.ConnectConfig(31708)] = 124;
            // This is the last of the seven writes for argument 31188. After the method returns,
            // looking up that key yields 125, not 95, 97, 109, 111, 112 or 117.
            lastCategory[ToolboxTable.ConnectConfig(31188)] = 125;
            lastCategory[ToolboxTable.ConnectConfig(33000)] = 126;
            lastCategory[ToolboxTable.ConnectConfig(32516)] = 127;
            lastCategory[ToolboxTable.ConnectConfig(30838)] = 128;
            lastCategory[ToolboxTable.ConnectConfig(30859)] = 129;
            lastCategory[ToolboxTable.ConnectConfig(30868)] = 130;
            lastCategory[ToolboxTable.ConnectConfig(30937)] = 131;
            lastCategory[ToolboxTable.ConnectConfig(30902)] = 132;
            lastCategory[ToolboxTable.ConnectConfig(31888)] = 133;
            lastCategory[ToolboxTable.ConnectConfig(30922)] = 134;
            lastCategory[ToolboxTable.ConnectConfig(31473)] = 135;
            lastCategory[ToolboxTable.ConnectConfig(32064)] = 136;
            lastCategory[ToolboxTable.ConnectConfig(31581)] = 137;
            lastCategory[ToolboxTable.ConnectConfig(31002)] = 138;
            lastCategory[ToolboxTable.ConnectConfig(31757)] = 139;
            // Argument 30276 was already written earlier with value 13. This write replaces it, so
            // that key ends up mapped to 140 and no lookup returns 13.
            lastCategory[ToolboxTable.ConnectConfig(30276)] = 140;
            lastCategory[ToolboxTable.ConnectConfig(31981)] = 141;
            lastCategory[ToolboxTable.ConnectConfig(31430)] = 142;
            lastCategory[ToolboxTable.ConnectConfig(31907)] = 143;
            lastCategory[ToolboxTable.ConnectConfig(31824)] = 144;
            lastCategory[ToolboxTable.ConnectConfig(31958)] = 145;
            lastCategory[ToolboxTable.ConnectConfig(32037)] = 146;
            lastCategory[ToolboxTable.ConnectConfig(31387)] = 147;
            lastCategory[ToolboxTable.ConnectConfig(31778)] = 148;
            lastCategory[ToolboxTable.ConnectConfig(31169)] = 149;
            lastCategory[ToolboxTable.ConnectConfig(31140)] = 150;
            lastCategory[ToolboxTable.ConnectConfig(31499)] = 151;
            lastCategory[ToolboxTable.ConnectConfig(31734)] = 152;
            lastCategory[ToolboxTable.ConnectConfig(31635)] = 153;
            lastCategory[ToolboxTable.ConnectConfig(31282)] = 154;
            lastCategory[ToolboxTable.ConnectConfig(31854)] = 155;
            lastCategory[ToolboxTable.ConnectConfig(31809)] = 156;
            lastCategory[ToolboxTable.ConnectConfig(31931)] = 157;
            lastCategory[ToolboxTable.ConnectConfig(31351)] = 158;
            lastCategory[ToolboxTable.ConnectConfig(32138)] = 159;
            lastCategory[ToolboxTable.ConnectConfig(32083)] = 160;
            lastCategory[ToolboxTable.ConnectConfig(32096)] = 161;
            lastCategory[ToolboxTable.ConnectConfig(32162)] = 162;
            lastCategory[ToolboxTable.ConnectConfig(32119)] = 163;
            lastCategory[ToolboxTable.ConnectConfig(32151)] = 164;
            lastCategory[ToolboxTable.ConnectConfig(31576)] = 165;
            lastCategory[ToolboxTable.ConnectConfig(32175)] = 166;
            lastCategory[ToolboxTable.ConnectConfig(32247)] = 167;
            lastCategory[ToolboxTable.ConnectConfig(32192)] = 168;
            lastCategory[ToolboxTable.ConnectConfig(32205)] = 169;
            lastCategory[ToolboxTable.ConnectConfig(32228)] = 170;
            lastCategory[ToolboxTable.ConnectConfig(32315)] = 171;
            lastCategory[ToolboxTable.ConnectConfig(32260)] = 172;
            lastCategory[ToolboxTable.ConnectConfig(32273)] = 173;
            lastCategory[ToolboxTable.ConnectConfig(32296)] = 174;
            lastCategory[ToolboxTable.ConnectConfig(31802)] = 175;
            lastCategory[ToolboxTable.ConnectConfig(32328)] = 176;
            lastCategory[ToolboxTable.ConnectConfig(32396)] = 177;
            lastCategory[ToolboxTable.ConnectConfig(32341)] = 178;
            lastCategory[ToolboxTable.ConnectConfig(32354)] = 179;
            lastCategory[ToolboxTable.ConnectConfig(32409)] = 180;
            lastCategory[ToolboxTable.ConnectConfig(32377)] = 181;
            // Values keep rising by one per statement to the end. A value skipped over by a later
            // overwrite, such as 95 or 13, is not held by any key once the method ends.
            lastCategory[ToolboxTable.ConnectConfig(32020)] = 182;
            lastCategory[ToolboxTable.ConnectConfig(31617)] = 183;
            lastCategory[ToolboxTable.ConnectConfig(32490)] = 184;
            lastCategory[ToolboxTable.ConnectConfig(32435)] = 185;
            lastCategory[ToolboxTable.ConnectConfig(32448)] = 186;
            lastCategory[ToolboxTable.ConnectConfig(32471)] = 187;
            lastCategory[ToolboxTable.ConnectConfig(32503)] = 188;
            lastCategory[ToolboxTable.ConnectConfig(31843)] = 189;
            lastCategory[ToolboxTable.ConnectConfig(31713)] = 190;
            lastCategory[ToolboxTable.ConnectConfig(32603)] = 191;
            lastCategory[ToolboxTable.ConnectConfig(32548)] = 192;
            lastCategory[ToolboxTable.ConnectConfig(32561)] = 193;
            lastCategory[ToolboxTable.ConnectConfig(32627)] = 194;
            lastCategory[ToolboxTable.ConnectConfig(32584)] = 195;
            lastCategory[ToolboxTable.ConnectConfig(32616)] = 196;
            lastCategory[ToolboxTable.ConnectConfig(31660)] = 197;
            lastCategory[ToolboxTable.ConnectConfig(32640)] = 198;
            lastCategory[ToolboxTable.ConnectConfig(32712)] = 199;
            lastCategory[ToolboxTable.ConnectConfig(32657)] = 200;
            lastCategory[ToolboxTable.ConnectConfig(32670)] = 201;
            lastCategory[ToolboxTable.ConnectConfig(32693)] = 202;
            lastCategory[ToolboxTable.ConnectConfig(32780)] = 203;
            lastCategory[ToolboxTable.ConnectConfig(32725)] = 204;
            lastCategory[ToolboxTable.ConnectConfig(32738)] = 205;
            lastCategory[ToolboxTable.ConnectConfig(32761)] = 206;
            lastCategory[ToolboxTable.ConnectConfig(32013)] = 207;
            lastCategory[ToolboxTable.ConnectConfig(32793)] = 208;
            lastCategory[ToolboxTable.ConnectConfig(32861)] = 209;
            lastCategory[ToolboxTable.ConnectConfig(32806)] = 210;
            lastCategory[ToolboxTable.ConnectConfig(32819)] = 211;
            lastCategory[ToolboxTable.ConnectConfig(32874)] = 212;
            lastCategory[ToolboxTable.ConnectConfig(32842)] = 213;
            lastCategory[ToolboxTable.ConnectConfig(31875)] = 214;
            lastCategory[ToolboxTable.ConnectConfig(31695)] = 215;
            lastCategory[ToolboxTable.ConnectConfig(32955)] = 216;
            lastCategory[ToolboxTable.ConnectConfig(32900)] = 217;
            lastCategory[ToolboxTable.ConnectConfig(32913)] = 218;
            lastCategory[ToolboxTable.ConnectConfig(32936)] = 219;
            lastCategory[ToolboxTable.ConnectConfig(32968)] = 220;
            lastCategory[ToolboxTable.ConnectConfig(31920)] = 221;
            // This is the last value, 222, after 223 assignments in all. When ConnectConfig
            // returns the same string for the same argument, the repeated arguments 31188 and
            // 30276 leave at most 216 distinct keys. If it returns equal strings for different
            // arguments, more entries collapse and the count drops further.
            lastCategory[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
