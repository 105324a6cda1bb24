/*
 * Builds a static table that maps strings from ViewResolver.JoinLine to consecutive integer codes,
 * and gives each new ServerTree two fixed starting values. AddMemory puts a new Dictionary<string,
 * int> in the shared static field keywordsLength. It then fills the table by calling JoinLine once
 * per entry with a literal argument and pairing each returned string with the next code, from 0 up
 * to 222. Because the field is static, every instance shares one table. Lookups made through
 * keywordsLength elsewhere in the class depend on AddMemory having run first.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal partial class ServerTree : DeviceResolver
    {
        /// <summary>
        /// The implicit call to the parameterless DeviceResolver constructor runs before this body,
        /// as do any field initializers. The two values set here therefore replace whatever those
        /// steps stored in previousGenerator and Show.
        /// </summary>
        internal ServerTree()
        {
            // 2048 is eight times the 256 given to Show on the next line. The two are set
            // independently, so changing one does not adjust the other.
            this.previousGenerator = 2048;
            // Show starts at 256 for every instance built through this constructor, whatever value
            // DeviceResolver's constructor left in it.
            this.Show = 256;
        }

        /// <summary>
        /// Assigns a new dictionary rather than clearing the old one. Code still holding the
        /// previous table keeps its old contents. Entries other code added to keywordsLength are
        /// dropped when this runs again. Each of the 223 assignments stores the next code in order,
        /// from 0 through 222. The JoinLine arguments do not rise with the codes, so a line's
        /// position, not its argument, fixes its code.
        /// </summary>
        private static void AddMemory()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in letter case stay separate entries. The
            // field is assigned before any entry is added. If JoinLine returned null, the indexer
            // would throw ArgumentNullException and leave this partly filled table in
            // keywordsLength.
            keywordsLength = new Dictionary<string, int>();
            // The indexer is used instead of Add, so a key that is already present is overwritten
            // instead of raising ArgumentException. From here on, each line's code is one more
            // than the line before, starting at 0.
            keywordsLength[ViewResolver.JoinLine(30069)] = 0;
            keywordsLength[ViewResolver.JoinLine(30080)] = 1;
            keywordsLength[ViewResolver.JoinLine(30093)] = 2;
            keywordsLength[ViewResolver.JoinLine(30110)] = 3;
            keywordsLength[ViewResolver.JoinLine(30131)] = 4;
            keywordsLength[ViewResolver.JoinLine(30144)] = 5;
            keywordsLength[ViewResolver.JoinLine(30159)] = 6;
            keywordsLength[ViewResolver.JoinLine(30954)] = 7;
            keywordsLength[ViewResolver.JoinLine(30199)] = 8;
            keywordsLength[ViewResolver.JoinLine(30218)] = 9;
            keywordsLength[ViewResolver.JoinLine(30239)] = 10;
            keywordsLength[ViewResolver.JoinLine(30256)] = 11;
            keywordsLength[ViewResolver.JoinLine(30265)] = 12;
            // Argument 30276 is passed again further down with code 140. If JoinLine returns the
            // same string both times, that later write replaces this 13, and a lookup of the
            // string yields 140.
            keywordsLength[ViewResolver.JoinLine(30276)] = 13;
            keywordsLength[ViewResolver.JoinLine(30289)] = 14;
            keywordsLength[ViewResolver.JoinLine(30302)] = 15;
            keywordsLength[ViewResolver.JoinLine(30313)] = 16;
            keywordsLength[ViewResolver.JoinLine(30322)] = 17;
            keywordsLength[ViewResolver.JoinLine(30329)] = 18;
            keywordsLength[ViewResolver.JoinLine(30336)] = 19;
            keywordsLength[ViewResolver.JoinLine(30347)] = 20;
            keywordsLength[ViewResolver.JoinLine(30356)] = 21;
            keywordsLength[ViewResolver.JoinLine(30365)] = 22;
            keywordsLength[ViewResolver.JoinLine(30372)] = 23;
            keywordsLength[ViewResolver.JoinLine(30383)] = 24;
            keywordsLength[ViewResolver.JoinLine(30394)] = 25;
            keywordsLength[ViewResolver.JoinLine(30403)] = 26;
            keywordsLength[ViewResolver.JoinLine(30414)] = 27;
            keywordsLength[ViewResolver.JoinLine(30433)] = 28;
            keywordsLength[ViewResolver.JoinLine(30442)] = 29;
            keywordsLength[ViewResolver.JoinLine(30453)] = 30;
            keywordsLength[ViewResolver.JoinLine(30468)] = 31;
            keywordsLength[ViewResolver.JoinLine(30485)] = 32;
            keywordsLength[ViewResolver.JoinLine(30490)] = 33;
            keywordsLength[ViewResolver.JoinLine(30493)] = 34;
            keywordsLength[ViewResolver.JoinLine(30496)] = 35;
            keywordsLength[ViewResolver.JoinLine(30499)] = 36;
            keywordsLength[ViewResolver.JoinLine(30502)] = 37;
            keywordsLength[ViewResolver.JoinLine(30505)] = 38;
            keywordsLength[ViewResolver.JoinLine(30508)] = 39;
            keywordsLength[ViewResolver.JoinLine(30511)] = 40;
            keywordsLength[ViewResolver.JoinLine(30514)] = 41;
            keywordsLength[ViewResolver.JoinLine(30517)] = 42;
            keywordsLength[ViewResolver.JoinLine(30520)] = 43;
            keywordsLength[ViewResolver.JoinLine(30523)] = 44;
            keywordsLength[ViewResolver.JoinLine(30526)] = 45;
            keywordsLength[ViewResolver.JoinLine(30529)] = 46;
            keywordsLength[ViewResolver.JoinLine(30532)] = 47;
            keywordsLength[ViewResolver.JoinLine(30535)] = 48;
            keywordsLength[ViewResolver.JoinLine(30538)] = 49;
            keywordsLength[ViewResolver.JoinLine(30541)] = 50;
            keywordsLength[ViewResolver.JoinLine(30544)] = 51;
            keywordsLength[ViewResolver.JoinLine(30547)] = 52;
            keywordsLength[ViewResolver.JoinLine(30550)] = 53;
            keywordsLength[ViewResolver.JoinLine(30553)] = 54;
            keywordsLength[ViewResolver.JoinLine(30556)] = 55;
            keywordsLength[ViewResolver.JoinLine(30559)] = 56;
            keywordsLength[ViewResolver.JoinLine(30562)] = 57;
            keywordsLength[ViewResolver.JoinLine(30565)] = 58;
            keywordsLength[ViewResolver.JoinLine(30568)] = 59;
            keywordsLength[ViewResolver.JoinLine(30591)] = 60;
            keywordsLength[ViewResolver.JoinLine(30610)] = 61;
            keywordsLength[ViewResolver.JoinLine(30635)] = 62;
            keywordsLength[ViewResolver.JoinLine(30658)] = 63;
            keywordsLength[ViewResolver.JoinLine(31376)] = 64;
            keywordsLength[ViewResolver.JoinLine(30698)] = 65;
            keywordsLength[ViewResolver.JoinLine(30701)] = 66;
            keywordsLength[ViewResolver.JoinLine(30704)] = 67;
            keywordsLength[ViewResolver.JoinLine(28812)] = 68;
            keywordsLength[ViewResolver.JoinLine(30707)] = 69;
            keywordsLength[ViewResolver.JoinLine(30710)] = 70;
            keywordsLength[ViewResolver.JoinLine(29210)] = 71;
            keywordsLength[ViewResolver.JoinLine(30713)] = 72;
            keywordsLength[ViewResolver.JoinLine(30716)] = 73;
            keywordsLength[ViewResolver.JoinLine(30719)] = 74;
            keywordsLength[ViewResolver.JoinLine(30722)] = 75;
            keywordsLength[ViewResolver.JoinLine(30725)] = 76;
            keywordsLength[ViewResolver.JoinLine(30728)] = 77;
            keywordsLength[ViewResolver.JoinLine(30731)] = 78;
            keywordsLength[ViewResolver.JoinLine(30734)] = 79;
            keywordsLength[ViewResolver.JoinLine(30737)] = 80;
            keywordsLength[ViewResolver.JoinLine(30740)] = 81;
            keywordsLength[ViewResolver.JoinLine(30743)] = 82;
            keywordsLength[ViewResolver.JoinLine(30746)] = 83;
            keywordsLength[ViewResolver.JoinLine(30749)] = 84;
            keywordsLength[ViewResolver.JoinLine(30752)] = 85;
            keywordsLength[ViewResolver.JoinLine(30755)] = 86;
            keywordsLength[ViewResolver.JoinLine(30758)] = 87;
            keywordsLength[ViewResolver.JoinLine(30761)] = 88;
            keywordsLength[ViewResolver.JoinLine(30764)] = 89;
            keywordsLength[ViewResolver.JoinLine(30767)] = 90;
            keywordsLength[ViewResolver.JoinLine(30770)] = 91;
            keywordsLength[ViewResolver.JoinLine(30789)] = 92;
            keywordsLength[ViewResolver.JoinLine(30796)] = 93;
            keywordsLength[ViewResolver.JoinLine(30817)] = 94;
            // 31188 is the argument for codes 95, 97, 109, 111, 112, 117 and 125. If those calls
            // return equal strings, each write overwrites the one before and the key ends up
            // holding 125. In that case no entry holds 95, 97, 109, 111, 112 or 117, because each
            // code is written on exactly one line.
            keywordsLength[ViewResolver.JoinLine(31188)] = 95;
            // 37162 is passed only here, between two 31188 calls. Its code 96 stays in the table
            // unless JoinLine returns for it a string that another line also writes.
            keywordsLength[ViewResolver.JoinLine(37162)] = 96;
            keywordsLength[ViewResolver.JoinLine(31188)] = 97;
            keywordsLength[ViewResolver.JoinLine(31201)] = 98;
            keywordsLength[ViewResolver.JoinLine(30909)] = 99;
            keywordsLength[ViewResolver.JoinLine(31230)] = 100;
            keywordsLength[ViewResolver.JoinLine(31311)] = 101;
            keywordsLength[ViewResolver.JoinLine(31108)] = 102;
            keywordsLength[ViewResolver.JoinLine(31121)] = 103;
            keywordsLength[ViewResolver.JoinLine(31398)] = 104;
            keywordsLength[ViewResolver.JoinLine(31328)] = 105;
            keywordsLength[ViewResolver.JoinLine(32422)] = 106;
            keywordsLength[ViewResolver.JoinLine(31029)] = 107;
            keywordsLength[ViewResolver.JoinLine(31630)] = 108;
            keywordsLength[ViewResolver.JoinLine(31188)] = 109;
            keywordsLength[ViewResolver.JoinLine(32535)] = 110;
            keywordsLength[ViewResolver.JoinLine(31188)] = 111;
            keywordsLength[ViewResolver.JoinLine(31188)] = 112;
            keywordsLength[ViewResolver.JoinLine(30679)] = 113;
            keywordsLength[ViewResolver.JoinLine(30178)] = 114;
            keywordsLength[ViewResolver.JoinLine(30977)] = 115;
            keywordsLength[ViewResolver.JoinLine(31255)] = 116;
            keywordsLength[ViewResolver.JoinLine(31188)] = 117;
            keywordsLength[ViewResolver.JoinLine(31095)] = 118;
            keywordsLength[ViewResolver.JoinLine(31563)] = 119;
            keywordsLength[ViewResolver.JoinLine(31419)] = 120;
            keywordsLength[ViewResolver.JoinLine(31783)] = 121;
            keywordsLength[ViewResolver.JoinLine(32887)] = 122;
            keywordsLength[ViewResolver.JoinLine(31056)] = 123;
            keywordsLength[ViewResolver.JoinLine(31708)] = 124;
            // This is the last of the seven 31188 calls. When they all yield the same key, this
            // value, 125, is the one that survives for it.
            keywordsLength[ViewResolver.JoinLine(31188)] = 125;
            keywordsLength[ViewResolver.JoinLine(33000)] = 126;
            keywordsLength[ViewResolver.JoinLine(32516)] = 127;
            keywordsLength[ViewResolver.JoinLine(30838)] = 128;
            keywordsLength[ViewResolver.JoinLine(30859)] = 129;
            keywordsLength[ViewResolver.JoinLine(30868)] = 130;
            keywordsLength[ViewResolver.JoinLine(30937)] = 131;
            keywordsLength[ViewResolver.JoinLine(30902)] = 132;
            keywordsLength[ViewResolver.JoinLine(31888)] = 133;
            keywordsLength[ViewResolver.JoinLine(30922)] = 134;
            keywordsLength[ViewResolver.JoinLine(31473)] = 135;
            keywordsLength[ViewResolver.JoinLine(32064)] = 136;
            keywordsLength[ViewResolver.JoinLine(31581)] = 137;
            keywordsLength[ViewResolver.JoinLine(31002)] = 138;
            keywordsLength[ViewResolver.JoinLine(31757)] = 139;
            // This repeats the argument used for code 13. As the later write, it decides the
            // stored value when both calls yield the same key.
            keywordsLength[ViewResolver.JoinLine(30276)] = 140;
            keywordsLength[ViewResolver.JoinLine(31981)] = 141;
            keywordsLength[ViewResolver.JoinLine(31430)] = 142;
            keywordsLength[ViewResolver.JoinLine(31907)] = 143;
            keywordsLength[ViewResolver.JoinLine(31824)] = 144;
            keywordsLength[ViewResolver.JoinLine(31958)] = 145;
            keywordsLength[ViewResolver.JoinLine(32037)] = 146;
            keywordsLength[ViewResolver.JoinLine(31387)] = 147;
            keywordsLength[ViewResolver.JoinLine(31778)] = 148;
            keywordsLength[ViewResolver.JoinLine(31169)] = 149;
            keywordsLength[ViewResolver.JoinLine(31140)] = 150;
            keywordsLength[ViewResolver.JoinLine(31499)] = 151;
            keywordsLength[ViewResolver.JoinLine(31734)] = 152;
            keywordsLength[ViewResolver.JoinLine(31635)] = 153;
            keywordsLength[ViewResolver.JoinLine(31282)] = 154;
            keywordsLength[ViewResolver.JoinLine(31854)] = 155;
            keywordsLength[ViewResolver.JoinLine(31809)] = 156;
            keywordsLength[ViewResolver.JoinLine(31931)] = 157;
            keywordsLength[ViewResolver.JoinLine(31351)] = 158;
            keywordsLength[ViewResolver.JoinLine(32138)] = 159;
            keywordsLength[ViewResolver.JoinLine(32083)] = 160;
            keywordsLength[ViewResolver.JoinLine(32096)] = 161;
            keywordsLength[ViewResolver.JoinLine(32162)] = 162;
            keywordsLength[ViewResolver.JoinLine(32119)] = 163;
            keywordsLength[ViewResolver.JoinLine(32151)] = 164;
            keywordsLength[ViewResolver.JoinLine(31576)] = 165;
            keywordsLength[ViewResolver.JoinLine(32175)] = 166;
            keywordsLength[ViewResolver.JoinLine(32247)] = 167;
            keywordsLength[ViewResolver.JoinLine(32192)] = 168;
            keywordsLength[ViewResolver.JoinLine(32205)] = 169;
            keywordsLength[ViewResolver.JoinLine(32228)] = 170;
            keywordsLength[ViewResolver.JoinLine(32315)] = 171;
            keywordsLength[ViewResolver.JoinLine(32260)] = 172;
            keywordsLength[ViewResolver.JoinLine(32273)] = 173;
            keywordsLength[ViewResolver.JoinLine(32296)] = 174;
            keywordsLength[ViewResolver.JoinLine(31802)] = 175;
            keywordsLength[ViewResolver.JoinLine(32328)] = 176;
            keywordsLength[ViewResolver.JoinLine(32396)] = 177;
            keywordsLength[ViewResolver.JoinLine(32341)] = 178;
            keywordsLength[ViewResolver.JoinLine(32354)] = 179;
            keywordsLength[ViewResolver.JoinLine(32409)] = 180;
            keywordsLength[ViewResolver.JoinLine(32377)] = 181;
            keywordsLength[ViewResolver.JoinLine(32020)] = 182;
            keywordsLength[ViewResolver.JoinLine(31617)] = 183;
            keywordsLength[ViewResolver.JoinLine(32490)] = 184;
            keywordsLength[ViewResolver.JoinLine(32435)] = 185;
            keywordsLength[ViewResolver.JoinLine(32448)] = 186;
            keywordsLength[ViewResolver.JoinLine(32471)] = 187;
            keywordsLength[ViewResolver.JoinLine(32503)] = 188;
            keywordsLength[ViewResolver.JoinLine(31843)] = 189;
            keywordsLength[ViewResolver.JoinLine(31713)] = 190;
            keywordsLength[ViewResolver.JoinLine(32603)] = 191;
            keywordsLength[ViewResolver.JoinLine(32548)] = 192;
            keywordsLength[ViewResolver.JoinLine(32561)] = 193;
            keywordsLength[ViewResolver.JoinLine(32627)] = 194;
            keywordsLength[ViewResolver.JoinLine(32584)] = 195;
            keywordsLength[ViewResolver.JoinLine(32616)] = 196;
            keywordsLength[ViewResolver.JoinLine(31660)] = 197;
            keywordsLength[ViewResolver.JoinLine(32640)] = 198;
            keywordsLength[ViewResolver.JoinLine(32712)] = 199;
            keywordsLength[ViewResolver.JoinLine(32657)] = 200;
            keywordsLength[ViewResolver.JoinLine(32670)] = 201;
            keywordsLength[ViewResolver.JoinLine(32693)] = 202;
            keywordsLength[ViewResolver.JoinLine(32780)] = 203;
            keywordsLength[ViewResolver.JoinLine(32725)] = 204;
            keywordsLength[ViewResolver.JoinLine(32738)] = 205;
            keywordsLength[ViewResolver.JoinLine(32761)] = 206;
            keywordsLength[ViewResolver.JoinLine(32013)] = 207;
            keywordsLength[ViewResolver.JoinLine(32793)] = 208;
            keywordsLength[ViewResolver.JoinLine(32861)] = 209;
            keywordsLength[ViewResolver.JoinLine(32806)] = 210;
            keywordsLength[ViewResolver.JoinLine(32819)] = 211;
            keywordsLength[ViewResolver.JoinLine(32874)] = 212;
            keywordsLength[ViewResolver.JoinLine(32842)] = 213;
            keywordsLength[ViewResolver.JoinLine(31875)] = 214;
            keywordsLength[ViewResolver.JoinLine(31695)] = 215;
            keywordsLength[ViewResolver.JoinLine(32955)] = 216;
            keywordsLength[ViewResolver.JoinLine(32900)] = 217;
            keywordsLength[ViewResolver.JoinLine(32913)] = 218;
            keywordsLength[ViewResolver.JoinLine(32936)] = 219;
            keywordsLength[ViewResolver.JoinLine(32968)] = 220;
            keywordsLength[ViewResolver.JoinLine(31920)] = 221;
            // This is the final entry, and the only one with no later line that could overwrite
            // its key. The table holds at most 223 entries, one fewer for each repeated key.
            // Counting just the repeats of 31188 and 30276, 223 minus 7 gives 216.
            keywordsLength[ViewResolver.JoinLine(32981)] = 222;
        }
    }
}
