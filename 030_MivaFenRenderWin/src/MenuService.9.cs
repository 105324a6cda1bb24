/*
 * Builds a static lookup table that maps strings to small integer codes. SplitPane replaces the
 * shared userDataMap field with a new Dictionary<string, int> and fills it with 223 assignments.
 * Each key is whatever BuilderDesigner.RebuildEmulator returns for a fixed integer argument, and
 * each value is the literal 0 to 222 in statement order. A lookup against userDataMap sees these
 * entries only after this method has run; before that, the field holds whatever it held before.
 * Because the new dictionary is stored in the field before it is filled, a throw partway through
 * leaves a partly filled table in place.
 */
namespace MivaFen.Render.Win
{
    internal partial class MenuService : WindowTree
    {
        #region Methods

        /// <summary>
        /// Takes no arguments and returns nothing, so its only effect is on the static field. Each
        /// call throws away the previous table and rebuilds it from scratch, which costs 223 calls
        /// to RebuildEmulator every time.
        /// </summary>
        private static void SplitPane()
        {
            // The new dictionary uses the default string comparer, so keys match by exact,
            // case-sensitive ordinal comparison, and a lookup that differs only in letter case
            // misses. Assigning the field here, before any entry is added, drops the old table at
            // once and makes the new, still empty one visible through the field.
            userDataMap = new System.Collections.Generic.Dictionary<string, int>();
            // Entries are written through the indexer rather than Add, so a key already present is
            // overwritten instead of raising an exception. A null key would still throw
            // ArgumentNullException and stop the fill at that statement, leaving every later value
            // absent. The value is the literal on the right, not anything derived from the
            // argument: here the string produced from 30069 maps to 0.
            userDataMap[BuilderDesigner.RebuildEmulator(30069)] = 0;
            userDataMap[BuilderDesigner.RebuildEmulator(30080)] = 1;
            userDataMap[BuilderDesigner.RebuildEmulator(30093)] = 2;
            userDataMap[BuilderDesigner.RebuildEmulator(30110)] = 3;
            userDataMap[BuilderDesigner.RebuildEmulator(30131)] = 4;
            userDataMap[BuilderDesigner.RebuildEmulator(30144)] = 5;
            userDataMap[BuilderDesigner.RebuildEmulator(30159)] = 6;
            // Values follow statement order, not argument order: 30954 is far above its neighbours
            // yet maps to 7. Since each value is a hand-written literal, moving a line keeps its
            // value, and the numbering stays a run from 0 to 222 only as long as each literal is
            // kept in step by hand.
            userDataMap[BuilderDesigner.RebuildEmulator(30954)] = 7;
            userDataMap[BuilderDesigner.RebuildEmulator(30199)] = 8;
            userDataMap[BuilderDesigner.RebuildEmulator(30218)] = 9;
            userDataMap[BuilderDesigner.RebuildEmulator(30239)] = 10;
            userDataMap[BuilderDesigner.RebuildEmulator(30256)] = 11;
            userDataMap[BuilderDesigner.RebuildEmulator(30265)] = 12;
            userDataMap[BuilderDesigner.RebuildEmulator(30276)] = 13;
            userDataMap[BuilderDesigner.RebuildEmulator(30289)] = 14;
            userDataMap[BuilderDesigner.RebuildEmulator(30302)] = 15;
            userDataMap[BuilderDesigner.RebuildEmulator(30313)] = 16;
            userDataMap[BuilderDesigner.RebuildEmulator(30322)] = 17;
            userDataMap[BuilderDesigner.RebuildEmulator(30329)] = 18;
            userDataMap[BuilderDesigner.RebuildEmulator(30336)] = 19;
            userDataMap[BuilderDesigner.RebuildEmulator(30347)] = 20;
            userDataMap[BuilderDesigner.RebuildEmulator(30356)] = 21;
            userDataMap[BuilderDesigner.RebuildEmulator(30365)] = 22;
            userDataMap[BuilderDesigner.RebuildEmulator(30372)] = 23;
            userDataMap[BuilderDesigner.RebuildEmulator(30383)] = 24;
            userDataMap[BuilderDesigner.RebuildEmulator(30394)] = 25;
            userDataMap[BuilderDesigner.RebuildEmulator(30403)] = 26;
            userDataMap[BuilderDesigner.RebuildEmulator(30414)] = 27;
            userDataMap[BuilderDesigner.RebuildEmulator(30433)] = 28;
            userDataMap[BuilderDesigner.RebuildEmulator(30442)] = 29;
            userDataMap[BuilderDesigner.RebuildEmulator(30453)] = 30;
            userDataMap[BuilderDesigner.RebuildEmulator(30468)] = 31;
            userDataMap[BuilderDesigner.RebuildEmulator(30485)] = 32;
            // From here to value 59 the arguments rise in steps of three (30490, 30493, 30496 and
            // so on) while the values rise by one. Adding an entry inside this run means choosing
            // both the argument and the value by hand, because neither is computed.
            userDataMap[BuilderDesigner.RebuildEmulator(30490)] = 33;
            userDataMap[BuilderDesigner.RebuildEmulator(30493)] = 34;
            userDataMap[BuilderDesigner.RebuildEmulator(30496)] = 35;
            userDataMap[BuilderDesigner.RebuildEmulator(30499)] = 36;
            userDataMap[BuilderDesigner.RebuildEmulator(30502)] = 37;
            userDataMap[BuilderDesigner.RebuildEmulator(30505)] = 38;
            userDataMap[BuilderDesigner.RebuildEmulator(30508)] = 39;
            userDataMap[BuilderDesigner.RebuildEmulator(30511)] = 40;
            userDataMap[BuilderDesigner.RebuildEmulator(30514)] = 41;
            userDataMap[BuilderDesigner.RebuildEmulator(30517)] = 42;
            userDataMap[BuilderDesigner.RebuildEmulator(30520)] = 43;
            userDataMap[BuilderDesigner.RebuildEmulator(30523)] = 44;
            userDataMap[BuilderDesigner.RebuildEmulator(30526)] = 45;
            userDataMap[BuilderDesigner.RebuildEmulator(30529)] = 46;
            userDataMap[BuilderDesigner.RebuildEmulator(30532)] = 47;
            userDataMap[BuilderDesigner.RebuildEmulator(30535)] = 48;
            userDataMap[BuilderDesigner.RebuildEmulator(30538)] = 49;
            userDataMap[BuilderDesigner.RebuildEmulator(30541)] = 50;
            userDataMap[BuilderDesigner.RebuildEmulator(30544)] = 51;
            userDataMap[BuilderDesigner.RebuildEmulator(30547)] = 52;
            userDataMap[BuilderDesigner.RebuildEmulator(30550)] = 53;
            userDataMap[BuilderDesigner.RebuildEmulator(30553)] = 54;
            userDataMap[BuilderDesigner.RebuildEmulator(30556)] = 55;
            userDataMap[BuilderDesigner.RebuildEmulator(30559)] = 56;
            userDataMap[BuilderDesigner.RebuildEmulator(30562)] = 57;
            userDataMap[BuilderDesigner.RebuildEmulator(30565)] = 58;
            userDataMap[BuilderDesigner.RebuildEmulator(30568)] = 59;
            userDataMap[BuilderDesigner.RebuildEmulator(30591)] = 60;
            userDataMap[BuilderDesigner.RebuildEmulator(30610)] = 61;
            userDataMap[BuilderDesigner.RebuildEmulator(30635)] = 62;
            userDataMap[BuilderDesigner.RebuildEmulator(30658)] = 63;
            userDataMap[BuilderDesigner.RebuildEmulator(31376)] = 64;
            userDataMap[BuilderDesigner.RebuildEmulator(30698)] = 65;
            userDataMap[BuilderDesigner.RebuildEmulator(30701)] = 66;
            userDataMap[BuilderDesigner.RebuildEmulator(30704)] = 67;
            // An argument can sit well below the rest of the table, as 28812 does here for 68 and
            // 29210 does for 71. RebuildEmulator alone decides which string each argument yields,
            // and only that string matters to the dictionary.
            userDataMap[BuilderDesigner.RebuildEmulator(28812)] = 68;
            userDataMap[BuilderDesigner.RebuildEmulator(30707)] = 69;
            userDataMap[BuilderDesigner.RebuildEmulator(30710)] = 70;
            userDataMap[BuilderDesigner.RebuildEmulator(29210)] = 71;
            userDataMap[BuilderDesigner.RebuildEmulator(30713)] = 72;
            userDataMap[BuilderDesigner.RebuildEmulator(30716)] = 73;
            userDataMap[BuilderDesigner.RebuildEmulator(30719)] = 74;
            userDataMap[BuilderDesigner.RebuildEmulator(30722)] = 75;
            userDataMap[BuilderDesigner.RebuildEmulator(30725)] = 76;
            userDataMap[BuilderDesigner.RebuildEmulator(30728)] = 77;
            userDataMap[BuilderDesigner.RebuildEmulator(30731)] = 78;
            userDataMap[BuilderDesigner.RebuildEmulator(30734)] = 79;
            userDataMap[BuilderDesigner.RebuildEmulator(30737)] = 80;
            userDataMap[BuilderDesigner.RebuildEmulator(30740)] = 81;
            userDataMap[BuilderDesigner.RebuildEmulator(30743)] = 82;
            userDataMap[BuilderDesigner.RebuildEmulator(30746)] = 83;
            userDataMap[BuilderDesigner.RebuildEmulator(30749)] = 84;
            userDataMap[BuilderDesigner.RebuildEmulator(30752)] = 85;
            userDataMap[BuilderDesigner.RebuildEmulator(30755)] = 86;
            userDataMap[BuilderDesigner.RebuildEmulator(30758)] = 87;
            userDataMap[BuilderDesigner.RebuildEmulator(30761)] = 88;
            userDataMap[BuilderDesigner.RebuildEmulator(30764)] = 89;
            userDataMap[BuilderDesigner.RebuildEmulator(30767)] = 90;
            userDataMap[BuilderDesigner.RebuildEmulator(30770)] = 91;
            userDataMap[BuilderDesigner.RebuildEmulator(30789)] = 92;
            userDataMap[BuilderDesigner.RebuildEmulator(30796)] = 93;
            userDataMap[BuilderDesigner.RebuildEmulator(30817)] = 94;
            // The argument 31188 is passed here for 95 and again for 97, 109, 111, 112, 117 and
            // 125. If RebuildEmulator returns equal strings for equal arguments, every one of
            // those writes lands on the same key. The last write, 125, is then what a lookup
            // returns, 95, 97, 109, 111, 112 and 117 cannot be reached through that key, and Count
            // ends below 223.
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 95;
            // 37162 is the largest argument in the table. Keys collide by their resulting strings,
            // not by their arguments, so two different arguments that yield equal strings also
            // overwrite each other, with the later statement winning.
            userDataMap[BuilderDesigner.RebuildEmulator(37162)] = 96;
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 97;
            userDataMap[BuilderDesigner.RebuildEmulator(31201)] = 98;
            userDataMap[BuilderDesigner.RebuildEmulator(30909)] = 99;
            userDataMap[BuilderDesigner.RebuildEmulator(31230)] = 100;
            userDataMap[BuilderDesigner.RebuildEmulator(31311)] = 101;
            userDataMap[BuilderDesigner.RebuildEmulator(31108)] = 102;
            userDataMap[BuilderDesigner.RebuildEmulator(31121)] = 103;
            userDataMap[BuilderDesigner.RebuildEmulator(31398)] = 104;
            userDataMap[BuilderDesigner.RebuildEmulator(31328)] = 105;
            userDataMap[BuilderDesigner.RebuildEmulator(32422)] = 106;
            userDataMap[BuilderDesigner.RebuildEmulator(31029)] = 107;
            userDataMap[BuilderDesigner.RebuildEmulator(31630)] = 108;
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 109;
            userDataMap[BuilderDesigner.RebuildEmulator(32535)] = 110;
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 111;
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 112;
            userDataMap[BuilderDesigner.RebuildEmulator(30679)] = 113;
            userDataMap[BuilderDesigner.RebuildEmulator(30178)] = 114;
            userDataMap[BuilderDesigner.RebuildEmulator(30977)] = 115;
            userDataMap[BuilderDesigner.RebuildEmulator(31255)] = 116;
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 117;
            userDataMap[BuilderDesigner.RebuildEmulator(31095)] = 118;
            userDataMap[BuilderDesigner.RebuildEmulator(31563)] = 119;
            userDataMap[BuilderDesigner.RebuildEmulator(31419)] = 120;
            userDataMap[BuilderDesigner.RebuildEmulator(31783)] = 121;
            userDataMap[BuilderDesigner.RebuildEmulator(32887)] = 122;
            userDataMap[BuilderDesigner.RebuildEmulator(31056)] = 123;
            userDataMap[BuilderDesigner.RebuildEmulator(31708)] = 124;
            // This is the last statement that passes 31188, so in the equal-strings case above
            // this assignment sets that key's final value to 125.
            userDataMap[BuilderDesigner.RebuildEmulator(31188)] = 125;
            userDataMap[BuilderDesigner.RebuildEmulator(33000)] = 126;
            userDataMap[BuilderDesigner.RebuildEmulator(32516)] = 127;
            // From 128 onward the arguments follow no ascending order while the values still count
            // up by one per statement. To find the code for a given argument, read the literal on
            // its own line; it cannot be worked out from the argument's position in the list.
            userDataMap[BuilderDesigner.RebuildEmulator(30838)] = 128;
            userDataMap[BuilderDesigner.RebuildEmulator(30859)] = 129;
            userDataMap[BuilderDesigner.RebuildEmulator(30868)] = 130;
            userDataMap[BuilderDesigner.RebuildEmulator(30937)] = 131;
            userDataMap[BuilderDesigner.RebuildEmulator(30902)] = 132;
            userDataMap[BuilderDesigner.RebuildEmulator(31888)] = 133;
            userDataMap[BuilderDesigner.RebuildEmulator(30922)] = 134;
            userDataMap[BuilderDesigner.RebuildEmulator(31473)] = 135;
            userDataMap[BuilderDesigner.RebuildEmulator(32064)] = 136;
            userDataMap[BuilderDesigner.RebuildEmulator(31581)] = 137;
            userDataMap[BuilderDesigner.RebuildEmulator(31002)] = 138;
            userDataMap[BuilderDesigner.RebuildEmulator(31757)] = 139;
            userDataMap[BuilderDesigner.RebuildEmulator(32002)] = 140;
            userDataMap[BuilderDesigner.RebuildEmulator(31981)] = 141;
            userDataMap[BuilderDesigner.RebuildEmulator(31430)] = 142;
            userDataMap[BuilderDesigner.RebuildEmulator(31907)] = 143;
            userDataMap[BuilderDesigner.RebuildEmulator(31824)] = 144;
            userDataMap[BuilderDesigner.RebuildEmulator(31958)] = 145;
            userDataMap[BuilderDesigner.RebuildEmulator(32037)] = 146;
            userDataMap[BuilderDesigner.RebuildEmulator(31387)] = 147;
            userDataMap[BuilderDesigner.RebuildEmulator(31778)] = 148;
            userDataMap[BuilderDesigner.RebuildEmulator(31169)] = 149;
            userDataMap[BuilderDesigner.RebuildEmulator(31140)] = 150;
            userDataMap[BuilderDesigner.RebuildEmulator(31499)] = 151;
            userDataMap[BuilderDesigner.RebuildEmulator(31734)] = 152;
            userDataMap[BuilderDesigner.RebuildEmulator(31635)] = 153;
            userDataMap[BuilderDesigner.RebuildEmulator(31282)] = 154;
            userDataMap[BuilderDesigner.RebuildEmulator(31854)] = 155;
            userDataMap[BuilderDesigner.RebuildEmulator(31809)] = 156;
            userDataMap[BuilderDesigner.RebuildEmulator(31931)] = 157;
            userDataMap[BuilderDesigner.RebuildEmulator(31351)] = 158;
            userDataMap[BuilderDesigner.RebuildEmulator(32138)] = 159;
            userDataMap[BuilderDesigner.RebuildEmulator(32083)] = 160;
            userDataMap[BuilderDesigner.RebuildEmulator(32096)] = 161;
            userDataMap[BuilderDesigner.RebuildEmulator(32162)] = 162;
            userDataMap[BuilderDesigner.RebuildEmulator(32119)] = 163;
            userDataMap[BuilderDesigner.RebuildEmulator(32151)] = 164;
            userDataMap[BuilderDesigner.RebuildEmulator(31576)] = 165;
            userDataMap[BuilderDesigner.RebuildEmulator(32175)] = 166;
            userDataMap[BuilderDesigner.RebuildEmulator(32247)] = 167;
            userDataMap[BuilderDesigner.RebuildEmulator(32192)] = 168;
            userDataMap[BuilderDesigner.RebuildEmulator(32205)] = 169;
            userDataMap[BuilderDesigner.RebuildEmulator(32228)] = 170;
            userDataMap[BuilderDesigner.RebuildEmulator(32315)] = 171;
            userDataMap[BuilderDesigner.RebuildEmulator(32260)] = 172;
            userDataMap[BuilderDesigner.RebuildEmulator(32273)] = 173;
            userDataMap[BuilderDesigner.RebuildEmulator(32296)] = 174;
            userDataMap[BuilderDesigner.RebuildEmulator(31802)] = 175;
            userDataMap[BuilderDesigner.RebuildEmulator(32328)] = 176;
            userDataMap[BuilderDesigner.RebuildEmulator(32396)] = 177;
            userDataMap[BuilderDesigner.RebuildEmulator(32341)] = 178;
            userDataMap[BuilderDesigner.RebuildEmulator(32354)] = 179;
            userDataMap[BuilderDesigner.RebuildEmulator(32409)] = 180;
            userDataMap[BuilderDesigner.RebuildEmulator(32377)] = 181;
            userDataMap[BuilderDesigner.RebuildEmulator(32020)] = 182;
            userDataMap[BuilderDesigner.RebuildEmulator(31617)] = 183;
            userDataMap[BuilderDesigner.RebuildEmulator(32490)] = 184;
            userDataMap[BuilderDesigner.RebuildEmulator(32435)] = 185;
            userDataMap[BuilderDesigner.RebuildEmulator(32448)] = 186;
            userDataMap[BuilderDesigner.RebuildEmulator(32471)] = 187;
            userDataMap[BuilderDesigner.RebuildEmulator(32503)] = 188;
            userDataMap[BuilderDesigner.RebuildEmulator(31843)] = 189;
            userDataMap[BuilderDesigner.RebuildEmulator(31713)] = 190;
            userDataMap[BuilderDesigner.RebuildEmulator(32603)] = 191;
            userDataMap[BuilderDesigner.RebuildEmulator(32548)] = 192;
            userDataMap[BuilderDesigner.RebuildEmulator(32561)] = 193;
            userDataMap[BuilderDesigner.RebuildEmulator(32627)] = 194;
            userDataMap[BuilderDesigner.RebuildEmulator(32584)] = 195;
            userDataMap[BuilderDesigner.RebuildEmulator(32616)] = 196;
            userDataMap[BuilderDesigner.RebuildEmulator(31660)] = 197;
            userDataMap[BuilderDesigner.RebuildEmulator(32640)] = 198;
            userDataMap[BuilderDesigner.RebuildEmulator(32712)] = 199;
            userDataMap[BuilderDesigner.RebuildEmulator(32657)] = 200;
            userDataMap[BuilderDesigner.RebuildEmulator(32670)] = 201;
            userDataMap[BuilderDesigner.RebuildEmulator(32693)] = 202;
            userDataMap[BuilderDesigner.RebuildEmulator(32780)] = 203;
            userDataMap[BuilderDesigner.RebuildEmulator(32725)] = 204;
            userDataMap[BuilderDesigner.RebuildEmulator(32738)] = 205;
            userDataMap[BuilderDesigner.RebuildEmulator(32761)] = 206;
            userDataMap[BuilderDesigner.RebuildEmulator(32013)] = 207;
            userDataMap[BuilderDesigner.RebuildEmulator(32793)] = 208;
            userDataMap[BuilderDesigner.RebuildEmulator(32861)] = 209;
            userDataMap[BuilderDesigner.RebuildEmulator(32806)] = 210;
            userDataMap[BuilderDesigner.RebuildEmulator(32819)] = 211;
            userDataMap[BuilderDesigner.RebuildEmulator(32874)] = 212;
            userDataMap[BuilderDesigner.RebuildEmulator(32842)] = 213;
            userDataMap[BuilderDesigner.RebuildEmulator(31875)] = 214;
            userDataMap[BuilderDesigner.RebuildEmulator(31695)] = 215;
            userDataMap[BuilderDesigner.RebuildEmulator(32955)] = 216;
            userDataMap[BuilderDesigner.RebuildEmulator(32900)] = 217;
            userDataMap[BuilderDesigner.RebuildEmulator(32913)] = 218;
            userDataMap[BuilderDesigner.RebuildEmulator(32936)] = 219;
            userDataMap[BuilderDesigner.RebuildEmulator(32968)] = 220;
            userDataMap[BuilderDesigner.RebuildEmulator(31920)] = 221;
            // The entry for 222 completes the fill, and only once this line has run does the table
            // hold every value. Nothing is returned, so callers read the result through
            // userDataMap.
            userDataMap[BuilderDesigner.RebuildEmulator(32981)] = 222;
        }

        #endregion
    }
}
