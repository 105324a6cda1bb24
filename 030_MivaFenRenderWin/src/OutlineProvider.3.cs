/*
 * Fills a static table that maps strings to integer codes 0 through 222. Each key comes from
 * ProjectOptions.HideConnection for one numeric argument, and the code stored with it is the
 * line's position in the sequence. InsertIcon creates the dictionary fresh and then writes every
 * entry in source order. Because entries use the indexer, a later line whose string equals an
 * earlier key replaces the earlier code rather than failing. Anything that reads keywordsInstance
 * depends on InsertIcon having run first, because nothing else shown fills it.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Security;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// Takes no input and returns nothing. Its only effect is to replace the static
        /// keywordsInstance field with a newly built table. Calling it a second time does not add
        /// to the old dictionary; it builds a new one and discards the old.
        /// </summary>
        private static void InsertIcon()
        {
            // The parameterless constructor uses the default string equality comparer, which is
            // ordinal and case-sensitive. Two keys that differ only in letter case are therefore
            // separate entries. No capacity is given, so the dictionary grows as the 223
            // assignments below are added.
            keywordsInstance = new Dictionary<string, int>();

            // Each code is a literal equal to the number of assignments before its line, starting
            // at 0 here. Nothing computes the values, so a new entry needs its value chosen by
            // hand. Moving a line changes nothing automatically, but it does change which line
            // wins when keys repeat. The indexer setter overwrites an existing key instead of
            // throwing as Add would. A null string from HideConnection would make the dictionary
            // throw ArgumentNullException.
            keywordsInstance[ProjectOptions.HideConnection(30069)] = 0;
            keywordsInstance[ProjectOptions.HideConnection(30080)] = 1;
            keywordsInstance[ProjectOptions.HideConnection(30093)] = 2;
            keywordsInstance[ProjectOptions.HideConnection(30110)] = 3;
            keywordsInstance[ProjectOptions.HideConnection(30131)] = 4;
            keywordsInstance[ProjectOptions.HideConnection(30144)] = 5;
            keywordsInstance[ProjectOptions.HideConnection(30159)] = 6;
            // The code depends on the line's position, not on the size of the argument. For
            // example, 30954 gets 7, while the smaller 30199 on the next line gets 8.
            keywordsInstance[ProjectOptions.HideConnection(30954)] = 7;
            keywordsInstance[ProjectOptions.HideConnection(30199)] = 8;
            keywordsInstance[ProjectOptions.HideConnection(30218)] = 9;
            keywordsInstance[ProjectOptions.HideConnection(30239)] = 10;
            keywordsInstance[ProjectOptions.HideConnection(30256)] = 11;
            keywordsInstance[ProjectOptions.HideConnection(30265)] = 12;
            // The argument 30276 is passed again further down, where it is paired with 140. If
            // equal arguments yield equal strings, that later line replaces this entry, and a
            // lookup of this key returns 140, not 13.
            keywordsInstance[ProjectOptions.HideConnection(30276)] = 13;
            keywordsInstance[ProjectOptions.HideConnection(30289)] = 14;
            keywordsInstance[ProjectOptions.HideConnection(30302)] = 15;
            keywordsInstance[ProjectOptions.HideConnection(30313)] = 16;
            keywordsInstance[ProjectOptions.HideConnection(30322)] = 17;
            keywordsInstance[ProjectOptions.HideConnection(30329)] = 18;
            keywordsInstance[ProjectOptions.HideConnection(30336)] = 19;
            keywordsInstance[ProjectOptions.HideConnection(30347)] = 20;
            keywordsInstance[ProjectOptions.HideConnection(30356)] = 21;
            keywordsInstance[ProjectOptions.HideConnection(30365)] = 22;
            keywordsInstance[ProjectOptions.HideConnection(30372)] = 23;
            keywordsInstance[ProjectOptions.HideConnection(30383)] = 24;
            keywordsInstance[ProjectOptions.HideConnection(30394)] = 25;
            keywordsInstance[ProjectOptions.HideConnection(30403)] = 26;
            keywordsInstance[ProjectOptions.HideConnection(30414)] = 27;
            keywordsInstance[ProjectOptions.HideConnection(30433)] = 28;
            keywordsInstance[ProjectOptions.HideConnection(30442)] = 29;
            keywordsInstance[ProjectOptions.HideConnection(30453)] = 30;
            keywordsInstance[ProjectOptions.HideConnection(30468)] = 31;
            keywordsInstance[ProjectOptions.HideConnection(30485)] = 32;
            // From this line through code 59, the arguments rise in steps of three, from 30490 to
            // 30568, while the codes rise by one per line. Check: (30568 − 30490) / 3 = 26, and 33
            // + 26 = 59.
            keywordsInstance[ProjectOptions.HideConnection(30490)] = 33;
            keywordsInstance[ProjectOptions.HideConnection(30493)] = 34;
            keywordsInstance[ProjectOptions.HideConnection(30496)] = 35;
            keywordsInstance[ProjectOptions.HideConnection(30499)] = 36;
            keywordsInstance[ProjectOptions.HideConnection(30502)] = 37;
            keywordsInstance[ProjectOptions.HideConnection(30505)] = 38;
            keywordsInstance[ProjectOptions.HideConnection(30508)] = 39;
            keywordsInstance[ProjectOptions.HideConnection(30511)] = 40;
            keywordsInstance[ProjectOptions.HideConnection(30514)] = 41;
            keywordsInstance[ProjectOptions.HideConnection(30517)] = 42;
            keywordsInstance[ProjectOptions.HideConnection(30520)] = 43;
            keywordsInstance[ProjectOptions.HideConnection(30523)] = 44;
            keywordsInstance[ProjectOptions.HideConnection(30526)] = 45;
            keywordsInstance[ProjectOptions.HideConnection(30529)] = 46;
            keywordsInstance[ProjectOptions.HideConnection(30532)] = 47;
            keywordsInstance[ProjectOptions.HideConnection(30535)] = 48;
            keywordsInstance[ProjectOptions.HideConnection(30538)] = 49;
            keywordsInstance[ProjectOptions.HideConnection(30541)] = 50;
            keywordsInstance[ProjectOptions.HideConnection(30544)] = 51;
            keywordsInstance[ProjectOptions.HideConnection(30547)] = 52;
            keywordsInstance[ProjectOptions.HideConnection(30550)] = 53;
            keywordsInstance[ProjectOptions.HideConnection(30553)] = 54;
            keywordsInstance[ProjectOptions.HideConnection(30556)] = 55;
            keywordsInstance[ProjectOptions.HideConnection(30559)] = 56;
            keywordsInstance[ProjectOptions.HideConnection(30562)] = 57;
            keywordsInstance[ProjectOptions.HideConnection(30565)] = 58;
            keywordsInstance[ProjectOptions.HideConnection(30568)] = 59;
            keywordsInstance[ProjectOptions.HideConnection(30591)] = 60;
            keywordsInstance[ProjectOptions.HideConnection(30610)] = 61;
            keywordsInstance[ProjectOptions.HideConnection(30635)] = 62;
            keywordsInstance[ProjectOptions.HideConnection(30658)] = 63;
            keywordsInstance[ProjectOptions.HideConnection(31376)] = 64;
            keywordsInstance[ProjectOptions.HideConnection(30698)] = 65;
            keywordsInstance[ProjectOptions.HideConnection(30701)] = 66;
            keywordsInstance[ProjectOptions.HideConnection(30704)] = 67;
            // Arguments need not increase. 28812 here and 29210 three lines below are both smaller
            // than the first argument, 30069, and their codes are still 68 and 71 because only the
            // position counts.
            keywordsInstance[ProjectOptions.HideConnection(28812)] = 68;
            keywordsInstance[ProjectOptions.HideConnection(30707)] = 69;
            keywordsInstance[ProjectOptions.HideConnection(30710)] = 70;
            keywordsInstance[ProjectOptions.HideConnection(29210)] = 71;
            keywordsInstance[ProjectOptions.HideConnection(30713)] = 72;
            keywordsInstance[ProjectOptions.HideConnection(30716)] = 73;
            keywordsInstance[ProjectOptions.HideConnection(30719)] = 74;
            keywordsInstance[ProjectOptions.HideConnection(30722)] = 75;
            keywordsInstance[ProjectOptions.HideConnection(30725)] = 76;
            keywordsInstance[ProjectOptions.HideConnection(30728)] = 77;
            keywordsInstance[ProjectOptions.HideConnection(30731)] = 78;
            keywordsInstance[ProjectOptions.HideConnection(30734)] = 79;
            keywordsInstance[ProjectOptions.HideConnection(30737)] = 80;
            keywordsInstance[ProjectOptions.HideConnection(30740)] = 81;
            keywordsInstance[ProjectOptions.HideConnection(30743)] = 82;
            keywordsInstance[ProjectOptions.HideConnection(30746)] = 83;
            keywordsInstance[ProjectOptions.HideConnection(30749)] = 84;
            keywordsInstance[ProjectOptions.HideConnection(30752)] = 85;
            keywordsInstance[ProjectOptions.HideConnection(30755)] = 86;
            keywordsInstance[ProjectOptions.HideConnection(30758)] = 87;
            keywordsInstance[ProjectOptions.HideConnection(30761)] = 88;
            keywordsInstance[ProjectOptions.HideConnection(30764)] = 89;
            keywordsInstance[ProjectOptions.HideConnection(30767)] = 90;
            keywordsInstance[ProjectOptions.HideConnection(30770)] = 91;
            keywordsInstance[ProjectOptions.HideConnection(30789)] = 92;
            keywordsInstance[ProjectOptions.HideConnection(30796)] = 93;
            keywordsInstance[ProjectOptions.HideConnection(30817)] = 94;
            // This is the first of seven lines that pass 31188, with codes 95, 97, 109, 111, 112,
            // 117 and 125. If the same argument yields the same string, each later line overwrites
            // the one before it. The key then ends holding 125, and code 95 is left with no key in
            // the finished table.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 95;
            keywordsInstance[ProjectOptions.HideConnection(37162)] = 96;
            // This is the second use of 31188. For a moment the key holds 97 instead of 95, but
            // later lines still replace it, so 97 is not the final value either.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 97;
            keywordsInstance[ProjectOptions.HideConnection(31201)] = 98;
            keywordsInstance[ProjectOptions.HideConnection(30909)] = 99;
            keywordsInstance[ProjectOptions.HideConnection(31230)] = 100;
            keywordsInstance[ProjectOptions.HideConnection(31311)] = 101;
            keywordsInstance[ProjectOptions.HideConnection(31108)] = 102;
            keywordsInstance[ProjectOptions.HideConnection(31121)] = 103;
            keywordsInstance[ProjectOptions.HideConnection(31398)] = 104;
            keywordsInstance[ProjectOptions.HideConnection(31328)] = 105;
            keywordsInstance[ProjectOptions.HideConnection(32422)] = 106;
            keywordsInstance[ProjectOptions.HideConnection(31029)] = 107;
            keywordsInstance[ProjectOptions.HideConnection(31630)] = 108;
            // This is the third use of 31188. It temporarily sets the shared key to 109, and that
            // value does not survive the lines below.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 109;
            keywordsInstance[ProjectOptions.HideConnection(32535)] = 110;
            // This is the fourth use of 31188. It sets 111, which the very next line replaces at
            // once with 112.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 111;
            // This is the fifth use of 31188. It sets 112, which lasts only until the next line
            // passing 31188 assigns 117.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 112;
            keywordsInstance[ProjectOptions.HideConnection(30679)] = 113;
            keywordsInstance[ProjectOptions.HideConnection(30178)] = 114;
            keywordsInstance[ProjectOptions.HideConnection(30977)] = 115;
            keywordsInstance[ProjectOptions.HideConnection(31255)] = 116;
            // This is the sixth use of 31188. It sets 117, and one more line below still changes
            // this key.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 117;
            keywordsInstance[ProjectOptions.HideConnection(31095)] = 118;
            keywordsInstance[ProjectOptions.HideConnection(31563)] = 119;
            keywordsInstance[ProjectOptions.HideConnection(31419)] = 120;
            keywordsInstance[ProjectOptions.HideConnection(31783)] = 121;
            keywordsInstance[ProjectOptions.HideConnection(32887)] = 122;
            keywordsInstance[ProjectOptions.HideConnection(31056)] = 123;
            keywordsInstance[ProjectOptions.HideConnection(31708)] = 124;
            // This is the last line passing 31188, so under the equal-strings assumption, 125 is
            // the value lookups of that key return. Codes 95, 97, 109, 111, 112 and 117 then have
            // no key.
            keywordsInstance[ProjectOptions.HideConnection(31188)] = 125;
            keywordsInstance[ProjectOptions.HideConnection(33000)] = 126;
            keywordsInstance[ProjectOptions.HideConnection(32516)] = 127;
            keywordsInstance[ProjectOptions.HideConnection(30838)] = 128;
            keywordsInstance[ProjectOptions.HideConnection(30859)] = 129;
            keywordsInstance[ProjectOptions.HideConnection(30868)] = 130;
            keywordsInstance[ProjectOptions.HideConnection(30937)] = 131;
            keywordsInstance[ProjectOptions.HideConnection(30902)] = 132;
            keywordsInstance[ProjectOptions.HideConnection(31888)] = 133;
            keywordsInstance[ProjectOptions.HideConnection(30922)] = 134;
            keywordsInstance[ProjectOptions.HideConnection(31473)] = 135;
            keywordsInstance[ProjectOptions.HideConnection(32064)] = 136;
            keywordsInstance[ProjectOptions.HideConnection(31581)] = 137;
            keywordsInstance[ProjectOptions.HideConnection(31002)] = 138;
            keywordsInstance[ProjectOptions.HideConnection(31757)] = 139;
            // This is the second use of 30276. It replaces the code 13 set near the top with 140,
            // provided HideConnection returns the same string for the same argument. Moving this
            // line above the first use would reverse which code wins.
            keywordsInstance[ProjectOptions.HideConnection(30276)] = 140;
            keywordsInstance[ProjectOptions.HideConnection(31981)] = 141;
            keywordsInstance[ProjectOptions.HideConnection(31430)] = 142;
            keywordsInstance[ProjectOptions.HideConnection(31907)] = 143;
            keywordsInstance[ProjectOptions.HideConnection(31824)] = 144;
            keywordsInstance[ProjectOptions.HideConnection(31958)] = 145;
            keywordsInstance[ProjectOptions.HideConnection(32037)] = 146;
            keywordsInstance[ProjectOptions.HideConnection(31387)] = 147;
            keywordsInstance[ProjectOptions.HideConnection(31778)] = 148;
            keywordsInstance[ProjectOptions.HideConnection(31169)] = 149;
            keywordsInstance[ProjectOptions.HideConnection(31140)] = 150;
            keywordsInstance[ProjectOptions.HideConnection(31499)] = 151;
            keywordsInstance[ProjectOptions.HideConnection(31734)] = 152;
            keywordsInstance[ProjectOptions.HideConnection(31635)] = 153;
            keywordsInstance[ProjectOptions.HideConnection(31282)] = 154;
            keywordsInstance[ProjectOptions.HideConnection(31854)] = 155;
            keywordsInstance[ProjectOptions.HideConnection(31809)] = 156;
            keywordsInstance[ProjectOptions.HideConnection(31931)] = 157;
            keywordsInstance[ProjectOptions.HideConnection(31351)] = 158;
            keywordsInstance[ProjectOptions.HideConnection(32138)] = 159;
            keywordsInstance[ProjectOptions.HideConnection(32083)] = 160;
            keywordsInstance[ProjectOptions.HideConnection(32096)] = 161;
            keywordsInstance[ProjectOptions.HideConnection(32162)] = 162;
            keywordsInstance[ProjectOptions.HideConnection(32119)] = 163;
            keywordsInstance[ProjectOptions.HideConnection(32151)] = 164;
            keywordsInstance[ProjectOptions.HideConnection(31576)] = 165;
            keywordsInstance[ProjectOptions.HideConnection(32175)] = 166;
            keywordsInstance[ProjectOptions.HideConnection(32247)] = 167;
            keywordsInstance[ProjectOptions.HideConnection(32192)] = 168;
            keywordsInstance[ProjectOptions.HideConnection(32205)] = 169;
            keywordsInstance[ProjectOptions.HideConnection(32228)] = 170;
            keywordsInstance[ProjectOptions.HideConnection(32315)] = 171;
            keywordsInstance[ProjectOptions.HideConnection(32260)] = 172;
            keywordsInstance[ProjectOptions.HideConnection(32273)] = 173;
            keywordsInstance[ProjectOptions.HideConnection(32296)] = 174;
            keywordsInstance[ProjectOptions.HideConnection(31802)] = 175;
            keywordsInstance[ProjectOptions.HideConnection(32328)] = 176;
            keywordsInstance[ProjectOptions.HideConnection(32396)] = 177;
            keywordsInstance[ProjectOptions.HideConnection(32341)] = 178;
            keywordsInstance[ProjectOptions.HideConnection(32354)] = 179;
            keywordsInstance[ProjectOptions.HideConnection(32409)] = 180;
            keywordsInstance[ProjectOptions.HideConnection(32377)] = 181;
            keywordsInstance[ProjectOptions.HideConnection(32020)] = 182;
            keywordsInstance[ProjectOptions.HideConnection(31617)] = 183;
            keywordsInstance[ProjectOptions.HideConnection(32490)] = 184;
            keywordsInstance[ProjectOptions.HideConnection(32435)] = 185;
            keywordsInstance[ProjectOptions.HideConnection(32448)] = 186;
            keywordsInstance[ProjectOptions.HideConnection(32471)] = 187;
            keywordsInstance[ProjectOptions.HideConnection(32503)] = 188;
            keywordsInstance[ProjectOptions.HideConnection(31843)] = 189;
            keywordsInstance[ProjectOptions.HideConnection(31713)] = 190;
            keywordsInstance[ProjectOptions.HideConnection(32603)] = 191;
            keywordsInstance[ProjectOptions.HideConnection(32548)] = 192;
            keywordsInstance[ProjectOptions.HideConnection(32561)] = 193;
            keywordsInstance[ProjectOptions.HideConnection(32627)] = 194;
            keywordsInstance[ProjectOptions.HideConnection(32584)] = 195;
            keywordsInstance[ProjectOptions.HideConnection(32616)] = 196;
            keywordsInstance[ProjectOptions.HideConnection(31660)] = 197;
            keywordsInstance[ProjectOptions.HideConnection(32640)] = 198;
            keywordsInstance[ProjectOptions.HideConnection(32712)] = 199;
            keywordsInstance[ProjectOptions.HideConnection(32657)] = 200;
            keywordsInstance[ProjectOptions.HideConnection(32670)] = 201;
            keywordsInstance[ProjectOptions.HideConnection(32693)] = 202;
            keywordsInstance[ProjectOptions.HideConnection(32780)] = 203;
            keywordsInstance[ProjectOptions.HideConnection(32725)] = 204;
            keywordsInstance[ProjectOptions.HideConnection(32738)] = 205;
            keywordsInstance[ProjectOptions.HideConnection(32761)] = 206;
            keywordsInstance[ProjectOptions.HideConnection(32013)] = 207;
            keywordsInstance[ProjectOptions.HideConnection(32793)] = 208;
            keywordsInstance[ProjectOptions.HideConnection(32861)] = 209;
            keywordsInstance[ProjectOptions.HideConnection(32806)] = 210;
            keywordsInstance[ProjectOptions.HideConnection(32819)] = 211;
            keywordsInstance[ProjectOptions.HideConnection(32874)] = 212;
            keywordsInstance[ProjectOptions.HideConnection(32842)] = 213;
            keywordsInstance[ProjectOptions.HideConnection(31875)] = 214;
            keywordsInstance[ProjectOptions.HideConnection(31695)] = 215;
            keywordsInstance[ProjectOptions.HideConnection(32955)] = 216;
            keywordsInstance[ProjectOptions.HideConnection(32900)] = 217;
            keywordsInstance[ProjectOptions.HideConnection(32913)] = 218;
            keywordsInstance[ProjectOptions.HideConnection(32936)] = 219;
            keywordsInstance[ProjectOptions.HideConnection(32968)] = 220;
            keywordsInstance[ProjectOptions.HideConnection(31920)] = 221;
            // This is the final assignment, and 222 is the highest code. The table can hold at
            // most 223 keys. If repeated arguments give repeated strings, the six extra uses of
            // 31188 and the one extra use of 30276 leave at most 216 distinct keys.
            keywordsInstance[ProjectOptions.HideConnection(32981)] = 222;
        }
    }
}
