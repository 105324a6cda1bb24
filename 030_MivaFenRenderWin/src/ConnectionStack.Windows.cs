namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Fills the static name-to-position table. Every run builds a new dictionary, so calling
        /// this again throws away the old table and any entries added to it since. Positions run
        /// from 0 to 222 in order of the statements below. The keys are what
        /// PathAttribute.UpdateGroup returns for each number, so a lookup only hits when the
        /// caller's string matches that returned text exactly.
        /// </summary>
        private static void ShowFunction()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive. Keys that differ only in letter case are separate entries. If
            // UpdateGroup returned null for any number, the indexer would throw
            // ArgumentNullException, and the table would stay partly filled.
            syncObjectHandle = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer inserts a missing key and overwrites one that is already there. It never
            // throws on a repeated key the way Add would. So for a key that appears more than
            // once, the last statement decides its position, and the order of these lines matters.
            syncObjectHandle[PathAttribute.UpdateGroup(30069)] = 0;
            syncObjectHandle[PathAttribute.UpdateGroup(30080)] = 1;
            syncObjectHandle[PathAttribute.UpdateGroup(30093)] = 2;
            syncObjectHandle[PathAttribute.UpdateGroup(30110)] = 3;
            syncObjectHandle[PathAttribute.UpdateGroup(30131)] = 4;
            syncObjectHandle[PathAttribute.UpdateGroup(30144)] = 5;
            syncObjectHandle[PathAttribute.UpdateGroup(30159)] = 6;
            syncObjectHandle[PathAttribute.UpdateGroup(30954)] = 7;
            syncObjectHandle[PathAttribute.UpdateGroup(30199)] = 8;
            syncObjectHandle[PathAttribute.UpdateGroup(30218)] = 9;
            syncObjectHandle[PathAttribute.UpdateGroup(30239)] = 10;
            syncObjectHandle[PathAttribute.UpdateGroup(30256)] = 11;
            syncObjectHandle[PathAttribute.UpdateGroup(30265)] = 12;
            // The same argument, 30276, comes back later and sets position 140. After the method
            // ends, that key maps to 140, not 13, unless UpdateGroup gives different strings for
            // the same number.
            syncObjectHandle[PathAttribute.UpdateGroup(30276)] = 13;
            syncObjectHandle[PathAttribute.UpdateGroup(30289)] = 14;
            syncObjectHandle[PathAttribute.UpdateGroup(30302)] = 15;
            syncObjectHandle[PathAttribute.UpdateGroup(30313)] = 16;
            syncObjectHandle[PathAttribute.UpdateGroup(30322)] = 17;
            syncObjectHandle[PathAttribute.UpdateGroup(30329)] = 18;
            syncObjectHandle[PathAttribute.UpdateGroup(30336)] = 19;
            syncObjectHandle[PathAttribute.UpdateGroup(30347)] = 20;
            syncObjectHandle[PathAttribute.UpdateGroup(30356)] = 21;
            syncObjectHandle[PathAttribute.UpdateGroup(30365)] = 22;
            syncObjectHandle[PathAttribute.UpdateGroup(30372)] = 23;
            syncObjectHandle[PathAttribute.UpdateGroup(30383)] = 24;
            syncObjectHandle[PathAttribute.UpdateGroup(30394)] = 25;
            syncObjectHandle[PathAttribute.UpdateGroup(30403)] = 26;
            syncObjectHandle[PathAttribute.UpdateGroup(30414)] = 27;
            syncObjectHandle[PathAttribute.UpdateGroup(30433)] = 28;
            syncObjectHandle[PathAttribute.UpdateGroup(30442)] = 29;
            syncObjectHandle[PathAttribute.UpdateGroup(30453)] = 30;
            syncObjectHandle[PathAttribute.UpdateGroup(30468)] = 31;
            syncObjectHandle[PathAttribute.UpdateGroup(30485)] = 32;
            syncObjectHandle[PathAttribute.UpdateGroup(30490)] = 33;
            syncObjectHandle[PathAttribute.UpdateGroup(30493)] = 34;
            syncObjectHandle[PathAttribute.UpdateGroup(30496)] = 35;
            syncObjectHandle[PathAttribute.UpdateGroup(30499)] = 36;
            syncObjectHandle[PathAttribute.UpdateGroup(30502)] = 37;
            syncObjectHandle[PathAttribute.UpdateGroup(30505)] = 38;
            syncObjectHandle[PathAttribute.UpdateGroup(30508)] = 39;
            syncObjectHandle[PathAttribute.UpdateGroup(30511)] = 40;
            syncObjectHandle[PathAttribute.UpdateGroup(30514)] = 41;
            syncObjectHandle[PathAttribute.UpdateGroup(30517)] = 42;
            syncObjectHandle[PathAttribute.UpdateGroup(30520)] = 43;
            syncObjectHandle[PathAttribute.UpdateGroup(30523)] = 44;
            syncObjectHandle[PathAttribute.UpdateGroup(30526)] = 45;
            syncObjectHandle[PathAttribute.UpdateGroup(30529)] = 46;
            syncObjectHandle[PathAttribute.UpdateGroup(30532)] = 47;
            syncObjectHandle[PathAttribute.UpdateGroup(30535)] = 48;
            syncObjectHandle[PathAttribute.UpdateGroup(30538)] = 49;
            syncObjectHandle[PathAttribute.UpdateGroup(30541)] = 50;
            syncObjectHandle[PathAttribute.UpdateGroup(30544)] = 51;
            syncObjectHandle[PathAttribute.UpdateGroup(30547)] = 52;
            syncObjectHandle[PathAttribute.UpdateGroup(30550)] = 53;
            syncObjectHandle[PathAttribute.UpdateGroup(30553)] = 54;
            syncObjectHandle[PathAttribute.UpdateGroup(30556)] = 55;
            syncObjectHandle[PathAttribute.UpdateGroup(30559)] = 56;
            syncObjectHandle[PathAttribute.UpdateGroup(30562)] = 57;
            syncObjectHandle[PathAttribute.UpdateGroup(30565)] = 58;
            syncObjectHandle[PathAttribute.UpdateGroup(30568)] = 59;
            syncObjectHandle[PathAttribute.UpdateGroup(30591)] = 60;
            syncObjectHandle[PathAttribute.UpdateGroup(30610)] = 61;
            syncObjectHandle[PathAttribute.UpdateGroup(30635)] = 62;
            syncObjectHandle[PathAttribute.UpdateGroup(30658)] = 63;
            syncObjectHandle[PathAttribute.UpdateGroup(31376)] = 64;
            syncObjectHandle[PathAttribute.UpdateGroup(30698)] = 65;
            syncObjectHandle[PathAttribute.UpdateGroup(30701)] = 66;
            syncObjectHandle[PathAttribute.UpdateGroup(30704)] = 67;
            syncObjectHandle[PathAttribute.UpdateGroup(28812)] = 68;
            syncObjectHandle[PathAttribute.UpdateGroup(30707)] = 69;
            syncObjectHandle[PathAttribute.UpdateGroup(30710)] = 70;
            syncObjectHandle[PathAttribute.UpdateGroup(29210)] = 71;
            syncObjectHandle[PathAttribute.UpdateGroup(30713)] = 72;
            syncObjectHandle[PathAttribute.UpdateGroup(30716)] = 73;
            syncObjectHandle[PathAttribute.UpdateGroup(30719)] = 74;
            syncObjectHandle[PathAttribute.UpdateGroup(30722)] = 75;
            syncObjectHandle[PathAttribute.UpdateGroup(30725)] = 76;
            syncObjectHandle[PathAttribute.UpdateGroup(30728)] = 77;
            syncObjectHandle[PathAttribute.UpdateGroup(30731)] = 78;
            syncObjectHandle[PathAttribute.UpdateGroup(30734)] = 79;
            syncObjectHandle[PathAttribute.UpdateGroup(30737)] = 80;
            syncObjectHandle[PathAttribute.UpdateGroup(30740)] = 81;
            syncObjectHandle[PathAttribute.UpdateGroup(30743)] = 82;
            syncObjectHandle[PathAttribute.UpdateGroup(30746)] = 83;
            syncObjectHandle[PathAttribute.UpdateGroup(30749)] = 84;
            syncObjectHandle[PathAttribute.UpdateGroup(30752)] = 85;
            syncObjectHandle[PathAttribute.UpdateGroup(30755)] = 86;
            syncObjectHandle[PathAttribute.UpdateGroup(30758)] = 87;
            syncObjectHandle[PathAttribute.UpdateGroup(30761)] = 88;
            syncObjectHandle[PathAttribute.UpdateGroup(30764)] = 89;
            syncObjectHandle[PathAttribute.UpdateGroup(30767)] = 90;
            syncObjectHandle[PathAttribute.UpdateGroup(30770)] = 91;
            syncObjectHandle[PathAttribute.UpdateGroup(30789)] = 92;
            syncObjectHandle[PathAttribute.UpdateGroup(30796)] = 93;
            syncObjectHandle[PathAttribute.UpdateGroup(30817)] = 94;
            // The argument 31188 is used for positions 95, 97, 109, 111, 112, 117 and 125. Each
            // later assignment replaces the one before it, so the key ends up at 125. The earlier
            // positions in that list have no key that maps to them.
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 95;
            // The arguments are not in rising order, because each one is paired with the position
            // on its own line. Sorting or moving these lines changes which name gets which number.
            syncObjectHandle[PathAttribute.UpdateGroup(37162)] = 96;
            // This is the second use of 31188; it moves the key from 95 to 97.
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 97;
            syncObjectHandle[PathAttribute.UpdateGroup(31201)] = 98;
            syncObjectHandle[PathAttribute.UpdateGroup(30909)] = 99;
            syncObjectHandle[PathAttribute.UpdateGroup(31230)] = 100;
            syncObjectHandle[PathAttribute.UpdateGroup(31311)] = 101;
            syncObjectHandle[PathAttribute.UpdateGroup(31108)] = 102;
            syncObjectHandle[PathAttribute.UpdateGroup(31121)] = 103;
            syncObjectHandle[PathAttribute.UpdateGroup(31398)] = 104;
            syncObjectHandle[PathAttribute.UpdateGroup(31328)] = 105;
            syncObjectHandle[PathAttribute.UpdateGroup(32422)] = 106;
            syncObjectHandle[PathAttribute.UpdateGroup(31029)] = 107;
            syncObjectHandle[PathAttribute.UpdateGroup(31630)] = 108;
            // This use of 31188 moves the key again, from 97 to 109. Lines 111 and 112 just below
            // do the same once more.
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 109;
            syncObjectHandle[PathAttribute.UpdateGroup(32535)] = 110;
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 111;
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 112;
            syncObjectHandle[PathAttribute.UpdateGroup(30679)] = 113;
            syncObjectHandle[PathAttribute.UpdateGroup(30178)] = 114;
            syncObjectHandle[PathAttribute.UpdateGroup(30977)] = 115;
            syncObjectHandle[PathAttribute.UpdateGroup(31255)] = 116;
            // This use of 31188 moves the key to 117. Only the assignment at 125 comes after this
            // one.
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 117;
            syncObjectHandle[PathAttribute.UpdateGroup(31095)] = 118;
            syncObjectHandle[PathAttribute.UpdateGroup(31563)] = 119;
            syncObjectHandle[PathAttribute.UpdateGroup(31419)] = 120;
            syncObjectHandle[PathAttribute.UpdateGroup(31783)] = 121;
            syncObjectHandle[PathAttribute.UpdateGroup(32887)] = 122;
            syncObjectHandle[PathAttribute.UpdateGroup(31056)] = 123;
            syncObjectHandle[PathAttribute.UpdateGroup(31708)] = 124;
            // This is the last use of 31188, so the key finally stays at 125. Moving this line
            // above any other use of 31188 would change the final position.
            syncObjectHandle[PathAttribute.UpdateGroup(31188)] = 125;
            syncObjectHandle[PathAttribute.UpdateGroup(33000)] = 126;
            syncObjectHandle[PathAttribute.UpdateGroup(32516)] = 127;
            syncObjectHandle[PathAttribute.UpdateGroup(30838)] = 128;
            syncObjectHandle[PathAttribute.UpdateGroup(30859)] = 129;
            syncObjectHandle[PathAttribute.UpdateGroup(30868)] = 130;
            syncObjectHandle[PathAttribute.UpdateGroup(30937)] = 131;
            syncObjectHandle[PathAttribute.UpdateGroup(30902)] = 132;
            syncObjectHandle[PathAttribute.UpdateGroup(31888)] = 133;
            syncObjectHandle[PathAttribute.UpdateGroup(30922)] = 134;
            syncObjectHandle[PathAttribute.UpdateGroup(31473)] = 135;
            syncObjectHandle[PathAttribute.UpdateGroup(32064)] = 136;
            syncObjectHandle[PathAttribute.UpdateGroup(31581)] = 137;
            syncObjectHandle[PathAttribute.UpdateGroup(31002)] = 138;
            syncObjectHandle[PathAttribute.UpdateGroup(31757)] = 139;
            // This second use of 30276 replaces the 13 set near the top. A reverse lookup from 13
            // therefore finds no key here.
            syncObjectHandle[PathAttribute.UpdateGroup(30276)] = 140;
            syncObjectHandle[PathAttribute.UpdateGroup(31981)] = 141;
            syncObjectHandle[PathAttribute.UpdateGroup(31430)] = 142;
            syncObjectHandle[PathAttribute.UpdateGroup(31907)] = 143;
            syncObjectHandle[PathAttribute.UpdateGroup(31824)] = 144;
            syncObjectHandle[PathAttribute.UpdateGroup(31958)] = 145;
            syncObjectHandle[PathAttribute.UpdateGroup(32037)] = 146;
            syncObjectHandle[PathAttribute.UpdateGroup(31387)] = 147;
            syncObjectHandle[PathAttribute.UpdateGroup(31778)] = 148;
            syncObjectHandle[PathAttribute.UpdateGroup(31169)] = 149;
            syncObjectHandle[PathAttribute.UpdateGroup(31140)] = 150;
            syncObjectHandle[PathAttribute.UpdateGroup(31499)] = 151;
            syncObjectHandle[PathAttribute.UpdateGroup(31734)] = 152;
            syncObjectHandle[PathAttribute.UpdateGroup(31635)] = 153;
            syncObjectHandle[PathAttribute.UpdateGroup(31282)] = 154;
            syncObjectHandle[PathAttribute.UpdateGroup(31854)] = 155;
            syncObjectHandle[PathAttribute.UpdateGroup(31809)] = 156;
            syncObjectHandle[PathAttribute.UpdateGroup(31931)] = 157;
            syncObjectHandle[PathAttribute.UpdateGroup(31351)] = 158;
            syncObjectHandle[PathAttribute.UpdateGroup(32138)] = 159;
            syncObjectHandle[PathAttribute.UpdateGroup(32083)] = 160;
            syncObjectHandle[PathAttribute.UpdateGroup(32096)] = 161;
            syncObjectHandle[PathAttribute.UpdateGroup(32162)] = 162;
            syncObjectHandle[PathAttribute.UpdateGroup(32119)] = 163;
            syncObjectHandle[PathAttribute.UpdateGroup(32151)] = 164;
            syncObjectHandle[PathAttribute.UpdateGroup(31576)] = 165;
            syncObjectHandle[PathAttribute.UpdateGroup(32175)] = 166;
            syncObjectHandle[PathAttribute.UpdateGroup(32247)] = 167;
            syncObjectHandle[PathAttribute.UpdateGroup(32192)] = 168;
            syncObjectHandle[PathAttribute.UpdateGroup(32205)] = 169;
            syncObjectHandle[PathAttribute.UpdateGroup(32228)] = 170;
            syncObjectHandle[PathAttribute.UpdateGroup(32315)] = 171;
            syncObjectHandle[PathAttribute.UpdateGroup(32260)] = 172;
            syncObjectHandle[PathAttribute.UpdateGroup(32273)] = 173;
            syncObjectHandle[PathAttribute.UpdateGroup(32296)] = 174;
            syncObjectHandle[PathAttribute.UpdateGroup(31802)] = 175;
            syncObjectHandle[PathAttribute.UpdateGroup(32328)] = 176;
            syncObjectHandle[PathAttribute.UpdateGroup(32396)] = 177;
            syncObjectHandle[PathAttribute.UpdateGroup(32341)] = 178;
            syncObjectHandle[PathAttribute.UpdateGroup(32354)] = 179;
            syncObjectHandle[PathAttribute.UpdateGroup(32409)] = 180;
            syncObjectHandle[PathAttribute.UpdateGroup(32377)] = 181;
            syncObjectHandle[PathAttribute.UpdateGroup(32020)] = 182;
            syncObjectHandle[PathAttribute.UpdateGroup(31617)] = 183;
            syncObjectHandle[PathAttribute.UpdateGroup(32490)] = 184;
            syncObjectHandle[PathAttribute.UpdateGroup(32435)] = 185;
            syncObjectHandle[PathAttribute.UpdateGroup(32448)] = 186;
            syncObjectHandle[PathAttribute.UpdateGroup(32471)] = 187;
            syncObjectHandle[PathAttribute.UpdateGroup(32503)] = 188;
            syncObjectHandle[PathAttribute.UpdateGroup(31843)] = 189;
            syncObjectHandle[PathAttribute.UpdateGroup(31713)] = 190;
            syncObjectHandle[PathAttribute.UpdateGroup(32603)] = 191;
            syncObjectHandle[PathAttribute.UpdateGroup(32548)] = 192;
            syncObjectHandle[PathAttribute.UpdateGroup(32561)] = 193;
            syncObjectHandle[PathAttribute.UpdateGroup(32627)] = 194;
            syncObjectHandle[PathAttribute.UpdateGroup(32584)] = 195;
            syncObjectHandle[PathAttribute.UpdateGroup(32616)] = 196;
            syncObjectHandle[PathAttribute.UpdateGroup(31660)] = 197;
            syncObjectHandle[PathAttribute.UpdateGroup(32640)] = 198;
            syncObjectHandle[PathAttribute.UpdateGroup(32712)] = 199;
            syncObjectHandle[PathAttribute.UpdateGroup(32657)] = 200;
            syncObjectHandle[PathAttribute.UpdateGroup(32670)] = 201;
            syncObjectHandle[PathAttribute.UpdateGroup(32693)] = 202;
            syncObjectHandle[PathAttribute.UpdateGroup(32780)] = 203;
            syncObjectHandle[PathAttribute.UpdateGroup(32725)] = 204;
            syncObjectHandle[PathAttribute.UpdateGroup(32738)] = 205;
            syncObjectHandle[PathAttribute.UpdateGroup(32761)] = 206;
            syncObjectHandle[PathAttribute.UpdateGroup(32013)] = 207;
            syncObjectHandle[PathAttribute.UpdateGroup(32793)] = 208;
            syncObjectHandle[PathAttribute.UpdateGroup(32861)] = 209;
            syncObjectHandle[PathAttribute.UpdateGroup(32806)] = 210;
            syncObjectHandle[PathAttribute.UpdateGroup(32819)] = 211;
            syncObjectHandle[PathAttribute.UpdateGroup(32874)] = 212;
            syncObjectHandle[PathAttribute.UpdateGroup(32842)] = 213;
            syncObjectHandle[PathAttribute.UpdateGroup(31875)] = 214;
            syncObjectHandle[PathAttribute.UpdateGroup(31695)] = 215;
            syncObjectHandle[PathAttribute.UpdateGroup(32955)] = 216;
            syncObjectHandle[PathAttribute.UpdateGroup(32900)] = 217;
            syncObjectHandle[PathAttribute.UpdateGroup(32913)] = 218;
            syncObjectHandle[PathAttribute.UpdateGroup(32936)] = 219;
            syncObjectHandle[PathAttribute.UpdateGroup(32968)] = 220;
            syncObjectHandle[PathAttribute.UpdateGroup(31920)] = 221;
            // Last entry: the highest position is 222. There are 223 assignments, but only 216
            // distinct arguments, because of the six repeats of 31188 and the one repeat of 30276.
            // So Count is 216 when UpdateGroup maps distinct numbers to distinct strings, and
            // lower if two numbers give the same text.
            syncObjectHandle[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
