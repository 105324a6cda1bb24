/*
 * Builds a string-to-integer lookup table: one static method puts a fresh Dictionary<string,int>
 * in rootPath and fills it with 223 indexer assignments. Each assignment is keyed by the string
 * ToolboxTable.ConnectConfig returns for a fixed integer argument and valued with a running number
 * from 0 to 222. Only ConnectConfig decides the key strings; this file decides which argument
 * pairs with which number. Because every write goes through the indexer, a key produced twice
 * keeps the later number instead of raising an error. The method takes no input and returns
 * nothing; its result is the replaced rootPath field.
 */
namespace MivaFen.Render.Win
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    internal partial class EmulatorDictionary : StubResolver
    {
        /// <summary>
        /// Static and parameterless, so it acts on shared state rather than on any one instance.
        /// Running it again discards the previous map and rebuilds the same mapping from scratch,
        /// giving identical contents as long as ConnectConfig returns the same strings for the same
        /// arguments. Each run costs 223 ConnectConfig calls plus as many hash inserts.
        /// </summary>
        private static void BatchBuildDisk()
        {
               // The new instance is assigned before any entry is added, so code still holding the
               // previous dictionary reference keeps its old contents, while rootPath itself
               // starts empty and fills as the lines below run. The parameterless constructor uses
               // the default string comparer, which compares ordinally and case-sensitively, so
               // keys differing only in case count as separate entries.
               rootPath = new Dictionary<string, int>();
               // Each line pairs one ConnectConfig argument with the next number in sequence. The
               // indexer adds a missing key and overwrites an existing one. It throws
               // ArgumentNullException if ConnectConfig returns null, which would leave rootPath
               // holding only the entries written before that point.
               rootPath[ToolboxTable.ConnectConfig(30069)] = 0;
               rootPath[ToolboxTable.ConnectConfig(30080)] = 1;
               rootPath[ToolboxTable.ConnectConfig(30093)] = 2;
               rootPath[ToolboxTable.ConnectConfig(30110)] = 3;
               rootPath[ToolboxTable.ConnectConfig(30131)] = 4;
               rootPath[ToolboxTable.ConnectConfig(30144)] = 5;
               rootPath[ToolboxTable.ConnectConfig(30159)] = 6;
               // The arguments do not rise with the values: here 30954 sits between 30159 and
               // 30199, and further down the order scatters widely. The number stored for a key
               // therefore cannot be computed from its argument and has to be read from this list.
               rootPath[ToolboxTable.ConnectConfig(30954)] = 7;
               rootPath[ToolboxTable.ConnectConfig(30199)] = 8;
               rootPath[ToolboxTable.ConnectConfig(30218)] = 9;
               rootPath[ToolboxTable.ConnectConfig(30239)] = 10;
               rootPath[ToolboxTable.ConnectConfig(30256)] = 11;
               rootPath[ToolboxTable.ConnectConfig(30265)] = 12;
               // Value 13 lasts only until the assignment for 140, which passes the same argument
               // 30276. If ConnectConfig yields the same string both times, that key ends mapped
               // to 140 and no key maps to 13.
               rootPath[ToolboxTable.ConnectConfig(30276)] = 13;
               rootPath[ToolboxTable.ConnectConfig(30289)] = 14;
               rootPath[ToolboxTable.ConnectConfig(30302)] = 15;
               rootPath[ToolboxTable.ConnectConfig(30313)] = 16;
               rootPath[ToolboxTable.ConnectConfig(30322)] = 17;
               rootPath[ToolboxTable.ConnectConfig(30329)] = 18;
               rootPath[ToolboxTable.ConnectConfig(30336)] = 19;
               rootPath[ToolboxTable.ConnectConfig(30347)] = 20;
               rootPath[ToolboxTable.ConnectConfig(30356)] = 21;
               rootPath[ToolboxTable.ConnectConfig(30365)] = 22;
               rootPath[ToolboxTable.ConnectConfig(30372)] = 23;
               rootPath[ToolboxTable.ConnectConfig(30383)] = 24;
               rootPath[ToolboxTable.ConnectConfig(30394)] = 25;
               rootPath[ToolboxTable.ConnectConfig(30403)] = 26;
               rootPath[ToolboxTable.ConnectConfig(30414)] = 27;
               rootPath[ToolboxTable.ConnectConfig(30433)] = 28;
               rootPath[ToolboxTable.ConnectConfig(30442)] = 29;
               rootPath[ToolboxTable.ConnectConfig(30453)] = 30;
               rootPath[ToolboxTable.ConnectConfig(30468)] = 31;
               rootPath[ToolboxTable.ConnectConfig(30485)] = 32;
               // From value 33 through 59 the arguments climb in steps of three, 30490 up to
               // 30568, while the neighbouring entries use larger, uneven steps. The values still
               // advance by one per line.
               rootPath[ToolboxTable.ConnectConfig(30490)] = 33;
               rootPath[ToolboxTable.ConnectConfig(30493)] = 34;
               rootPath[ToolboxTable.ConnectConfig(30496)] = 35;
               rootPath[ToolboxTable.ConnectConfig(30499)] = 36;
               rootPath[ToolboxTable.ConnectConfig(30502)] = 37;
               rootPath[ToolboxTable.ConnectConfig(30505)] = 38;
               rootPath[ToolboxTable.ConnectConfig(30508)] = 39;
               rootPath[ToolboxTable.ConnectConfig(30511)] = 40;
               rootPath[ToolboxTable.ConnectConfig(30514)] = 41;
               rootPath[ToolboxTable.ConnectConfig(30517)] = 42;
               rootPath[ToolboxTable.ConnectConfig(30520)] = 43;
               rootPath[ToolboxTable.ConnectConfig(30523)] = 44;
               rootPath[ToolboxTable.ConnectConfig(30526)] = 45;
               rootPath[ToolboxTable.ConnectConfig(30529)] = 46;
               rootPath[ToolboxTable.ConnectConfig(30532)] = 47;
               rootPath[ToolboxTable.ConnectConfig(30535)] = 48;
               rootPath[ToolboxTable.ConnectConfig(30538)] = 49;
               rootPath[ToolboxTable.ConnectConfig(30541)] = 50;
               rootPath[ToolboxTable.ConnectConfig(30544)] = 51;
               rootPath[ToolboxTable.ConnectConfig(30547)] = 52;
               rootPath[ToolboxTable.ConnectConfig(30550)] = 53;
               rootPath[ToolboxTable.ConnectConfig(30553)] = 54;
               rootPath[ToolboxTable.ConnectConfig(30556)] = 55;
               rootPath[ToolboxTable.ConnectConfig(30559)] = 56;
               rootPath[ToolboxTable.ConnectConfig(30562)] = 57;
               rootPath[ToolboxTable.ConnectConfig(30565)] = 58;
               rootPath[ToolboxTable.ConnectConfig(30568)] = 59;
               rootPath[ToolboxTable.ConnectConfig(30591)] = 60;
               rootPath[ToolboxTable.ConnectConfig(30610)] = 61;
               rootPath[ToolboxTable.ConnectConfig(30635)] = 62;
               rootPath[ToolboxTable.ConnectConfig(30658)] = 63;
               rootPath[ToolboxTable.ConnectConfig(31376)] = 64;
               rootPath[ToolboxTable.ConnectConfig(30698)] = 65;
               rootPath[ToolboxTable.ConnectConfig(30701)] = 66;
               rootPath[ToolboxTable.ConnectConfig(30704)] = 67;
               rootPath[ToolboxTable.ConnectConfig(28812)] = 68;
               rootPath[ToolboxTable.ConnectConfig(30707)] = 69;
               rootPath[ToolboxTable.ConnectConfig(30710)] = 70;
               rootPath[ToolboxTable.ConnectConfig(29210)] = 71;
               rootPath[ToolboxTable.ConnectConfig(30713)] = 72;
               rootPath[ToolboxTable.ConnectConfig(30716)] = 73;
               rootPath[ToolboxTable.ConnectConfig(30719)] = 74;
               rootPath[ToolboxTable.ConnectConfig(30722)] = 75;
               rootPath[ToolboxTable.ConnectConfig(30725)] = 76;
               rootPath[ToolboxTable.ConnectConfig(30728)] = 77;
               rootPath[ToolboxTable.ConnectConfig(30731)] = 78;
               rootPath[ToolboxTable.ConnectConfig(30734)] = 79;
               rootPath[ToolboxTable.ConnectConfig(30737)] = 80;
               rootPath[ToolboxTable.ConnectConfig(30740)] = 81;
               rootPath[ToolboxTable.ConnectConfig(30743)] = 82;
               rootPath[ToolboxTable.ConnectConfig(30746)] = 83;
               rootPath[ToolboxTable.ConnectConfig(30749)] = 84;
               rootPath[ToolboxTable.ConnectConfig(30752)] = 85;
               rootPath[ToolboxTable.ConnectConfig(30755)] = 86;
               rootPath[ToolboxTable.ConnectConfig(30758)] = 87;
               rootPath[ToolboxTable.ConnectConfig(30761)] = 88;
               rootPath[ToolboxTable.ConnectConfig(30764)] = 89;
               rootPath[ToolboxTable.ConnectConfig(30767)] = 90;
               rootPath[ToolboxTable.ConnectConfig(30770)] = 91;
               rootPath[ToolboxTable.ConnectConfig(30789)] = 92;
               rootPath[ToolboxTable.ConnectConfig(30796)] = 93;
               rootPath[ToolboxTable.ConnectConfig(30817)] = 94;
               // Argument 31188 is passed for values 95, 97, 109, 111, 112, 117 and 125. Under the
               // overwrite rule the key ends with 125 if each call returns the same string, and a
               // lookup never yields the six earlier numbers. Code that expects every number from
               // 0 to 222 to belong to some key must allow for these gaps.
               rootPath[ToolboxTable.ConnectConfig(31188)] = 95;
               // Argument 37162 lies well above every other argument in the list, yet its value is
               // simply the next number, 96.
               rootPath[ToolboxTable.ConnectConfig(37162)] = 96;
               rootPath[ToolboxTable.ConnectConfig(31188)] = 97;
               rootPath[ToolboxTable.ConnectConfig(31201)] = 98;
               rootPath[ToolboxTable.ConnectConfig(30909)] = 99;
               rootPath[ToolboxTable.ConnectConfig(31230)] = 100;
               rootPath[ToolboxTable.ConnectConfig(31311)] = 101;
               rootPath[ToolboxTable.ConnectConfig(31108)] = 102;
               rootPath[ToolboxTable.ConnectConfig(31121)] = 103;
               rootPath[ToolboxTable.ConnectConfig(31398)] = 104;
               rootPath[ToolboxTable.ConnectConfig(31328)] = 105;
               rootPath[ToolboxTable.ConnectConfig(32422)] = 106;
               rootPath[ToolboxTable.ConnectConfig(31029)] = 107;
               rootPath[ToolboxTable.ConnectConfig(31630)] = 108;
               rootPath[ToolboxTable.ConnectConfig(31188)] = 109;
               rootPath[ToolboxTable.ConnectConfig(32535)] = 110;
               // Two back-to-back writes with the same argument: the 111 stored here is replaced
               // by 112 on the very next line, and that in turn by 117 and then 125 further down.
               rootPath[ToolboxTable.ConnectConfig(31188)] = 111;
               rootPath[ToolboxTable.ConnectConfig(31188)] = 112;
               rootPath[ToolboxTable.ConnectConfig(30679)] = 113;
               rootPath[ToolboxTable.ConnectConfig(30178)] = 114;
               rootPath[ToolboxTable.ConnectConfig(30977)] = 115;
               rootPath[ToolboxTable.ConnectConfig(31255)] = 116;
               rootPath[ToolboxTable.ConnectConfig(31188)] = 117;
               rootPath[ToolboxTable.ConnectConfig(31095)] = 118;
               rootPath[ToolboxTable.ConnectConfig(31563)] = 119;
               rootPath[ToolboxTable.ConnectConfig(31419)] = 120;
               rootPath[ToolboxTable.ConnectConfig(31783)] = 121;
               rootPath[ToolboxTable.ConnectConfig(32887)] = 122;
               rootPath[ToolboxTable.ConnectConfig(31056)] = 123;
               rootPath[ToolboxTable.ConnectConfig(31708)] = 124;
               // Last assignment for argument 31188, so 125 is the number that stays for that key
               // when the strings are equal. Deleting or moving this line would leave 117 as the
               // stored number instead.
               rootPath[ToolboxTable.ConnectConfig(31188)] = 125;
               rootPath[ToolboxTable.ConnectConfig(33000)] = 126;
               rootPath[ToolboxTable.ConnectConfig(32516)] = 127;
               rootPath[ToolboxTable.ConnectConfig(30838)] = 128;
               rootPath[ToolboxTable.ConnectConfig(30859)] = 129;
               rootPath[ToolboxTable.ConnectConfig(30868)] = 130;
               rootPath[ToolboxTable.ConnectConfig(30937)] = 131;
               rootPath[ToolboxTable.ConnectConfig(30902)] = 132;
               rootPath[ToolboxTable.ConnectConfig(31888)] = 133;
               rootPath[ToolboxTable.ConnectConfig(30922)] = 134;
               rootPath[ToolboxTable.ConnectConfig(31473)] = 135;
               rootPath[ToolboxTable.ConnectConfig(32064)] = 136;
               rootPath[ToolboxTable.ConnectConfig(31581)] = 137;
               rootPath[ToolboxTable.ConnectConfig(31002)] = 138;
               rootPath[ToolboxTable.ConnectConfig(31757)] = 139;
               // Second use of argument 30276; the 140 written here replaces the 13 stored
               // earlier. Swapping the order of these two lines would change the lookup result for
               // that key from 140 to 13.
               rootPath[ToolboxTable.ConnectConfig(30276)] = 140;
               rootPath[ToolboxTable.ConnectConfig(31981)] = 141;
               rootPath[ToolboxTable.ConnectConfig(31430)] = 142;
               rootPath[ToolboxTable.ConnectConfig(31907)] = 143;
               rootPath[ToolboxTable.ConnectConfig(31824)] = 144;
               rootPath[ToolboxTable.ConnectConfig(31958)] = 145;
               rootPath[ToolboxTable.ConnectConfig(32037)] = 146;
               rootPath[ToolboxTable.ConnectConfig(31387)] = 147;
               rootPath[ToolboxTable.ConnectConfig(31778)] = 148;
               rootPath[ToolboxTable.ConnectConfig(31169)] = 149;
               rootPath[ToolboxTable.ConnectConfig(31140)] = 150;
               rootPath[ToolboxTable.ConnectConfig(31499)] = 151;
               rootPath[ToolboxTable.ConnectConfig(31734)] = 152;
               rootPath[ToolboxTable.ConnectConfig(31635)] = 153;
               rootPath[ToolboxTable.ConnectConfig(31282)] = 154;
               rootPath[ToolboxTable.ConnectConfig(31854)] = 155;
               rootPath[ToolboxTable.ConnectConfig(31809)] = 156;
               rootPath[ToolboxTable.ConnectConfig(31931)] = 157;
               rootPath[ToolboxTable.ConnectConfig(31351)] = 158;
               rootPath[ToolboxTable.ConnectConfig(32138)] = 159;
               rootPath[ToolboxTable.ConnectConfig(32083)] = 160;
               rootPath[ToolboxTable.ConnectConfig(32096)] = 161;
               rootPath[ToolboxTable.ConnectConfig(32162)] = 162;
               rootPath[ToolboxTable.ConnectConfig(32119)] = 163;
               rootPath[ToolboxTable.ConnectConfig(32151)] = 164;
               rootPath[ToolboxTable.ConnectConfig(31576)] = 165;
               rootPath[ToolboxTable.ConnectConfig(32175)] = 166;
               rootPath[ToolboxTable.ConnectConfig(32247)] = 167;
               rootPath[ToolboxTable.ConnectConfig(32192)] = 168;
               rootPath[ToolboxTable.ConnectConfig(32205)] = 169;
               rootPath[ToolboxTable.ConnectConfig(32228)] = 170;
               rootPath[ToolboxTable.ConnectConfig(32315)] = 171;
               rootPath[ToolboxTable.ConnectConfig(32260)] = 172;
               rootPath[ToolboxTable.ConnectConfig(32273)] = 173;
               rootPath[ToolboxTable.ConnectConfig(32296)] = 174;
               rootPath[ToolboxTable.ConnectConfig(31802)] = 175;
               rootPath[ToolboxTable.ConnectConfig(32328)] = 176;
               rootPath[ToolboxTable.ConnectConfig(32396)] = 177;
               rootPath[ToolboxTable.ConnectConfig(32341)] = 178;
               rootPath[ToolboxTable.ConnectConfig(32354)] = 179;
               rootPath[ToolboxTable.ConnectConfig(32409)] = 180;
               rootPath[ToolboxTable.ConnectConfig(32377)] = 181;
               rootPath[ToolboxTable.ConnectConfig(32020)] = 182;
               rootPath[ToolboxTable.ConnectConfig(31617)] = 183;
               rootPath[ToolboxTable.ConnectConfig(32490)] = 184;
               rootPath[ToolboxTable.ConnectConfig(32435)] = 185;
               rootPath[ToolboxTable.ConnectConfig(32448)] = 186;
               rootPath[ToolboxTable.ConnectConfig(32471)] = 187;
               rootPath[ToolboxTable.ConnectConfig(32503)] = 188;
               rootPath[ToolboxTable.ConnectConfig(31843)] = 189;
               rootPath[ToolboxTable.ConnectConfig(31713)] = 190;
               rootPath[ToolboxTable.ConnectConfig(32603)] = 191;
               rootPath[ToolboxTable.ConnectConfig(32548)] = 192;
               rootPath[ToolboxTable.ConnectConfig(32561)] = 193;
               rootPath[ToolboxTable.ConnectConfig(32627)] = 194;
               rootPath[ToolboxTable.ConnectConfig(32584)] = 195;
               rootPath[ToolboxTable.ConnectConfig(32616)] = 196;
               rootPath[ToolboxTable.ConnectConfig(31660)] = 197;
               rootPath[ToolboxTable.ConnectConfig(32640)] = 198;
               rootPath[ToolboxTable.ConnectConfig(32712)] = 199;
               rootPath[ToolboxTable.ConnectConfig(32657)] = 200;
               rootPath[ToolboxTable.ConnectConfig(32670)] = 201;
               rootPath[ToolboxTable.ConnectConfig(32693)] = 202;
               rootPath[ToolboxTable.ConnectConfig(32780)] = 203;
               rootPath[ToolboxTable.ConnectConfig(32725)] = 204;
               rootPath[ToolboxTable.ConnectConfig(32738)] = 205;
               rootPath[ToolboxTable.ConnectConfig(32761)] = 206;
               rootPath[ToolboxTable.ConnectConfig(32013)] = 207;
               rootPath[ToolboxTable.ConnectConfig(32793)] = 208;
               rootPath[ToolboxTable.ConnectConfig(32861)] = 209;
               rootPath[ToolboxTable.ConnectConfig(32806)] = 210;
               rootPath[ToolboxTable.ConnectConfig(32819)] = 211;
               rootPath[ToolboxTable.ConnectConfig(32874)] = 212;
               rootPath[ToolboxTable.ConnectConfig(32842)] = 213;
               rootPath[ToolboxTable.ConnectConfig(31875)] = 214;
               rootPath[ToolboxTable.ConnectConfig(31695)] = 215;
               rootPath[ToolboxTable.ConnectConfig(32955)] = 216;
               rootPath[ToolboxTable.ConnectConfig(32900)] = 217;
               rootPath[ToolboxTable.ConnectConfig(32913)] = 218;
               rootPath[ToolboxTable.ConnectConfig(32936)] = 219;
               rootPath[ToolboxTable.ConnectConfig(32968)] = 220;
               rootPath[ToolboxTable.ConnectConfig(31920)] = 221;
               // Final entry; the highest number is 222, so 223 writes were made, but repeated
               // keys leave the dictionary with fewer than 223 entries. Its Count therefore cannot
               // stand in for the highest number plus one. Dictionary does not promise to
               // enumerate in insertion order, so anything walking rootPath should sort by value
               // if sequence matters.
               rootPath[ToolboxTable.ConnectConfig(32981)] = 222;
        }
    }
}
