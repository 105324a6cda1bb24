/*
 * Fills a shared static lookup table that maps strings returned by BuilderDesigner.RebuildEmulator
 * to integer codes numbered 0 through 222, in the order the assignments are written. The one
 * method, ExitEmulator, replaces syncObjectEnabled with a new Dictionary and then makes 223
 * indexer assignments. Each assignment calls RebuildEmulator with an integer argument to get its
 * key. The field holds none of these entries until the method has run, and each later call
 * rebuilds the table from scratch. Keys are set through the indexer, so a repeated key overwrites
 * its earlier value instead of throwing.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
internal partial class MenuService : WindowTree
{
    /// <summary>
    /// Private and static, so it uses no instance state and can be called only from code inside
    /// MenuService. Its whole effect is the new contents of syncObjectEnabled, and it returns
    /// nothing. Every call repeats all 223 RebuildEmulator calls, so the table is recomputed each
    /// time rather than kept, and that cost is paid again on each call.
    /// </summary>
    private static void ExitEmulator()
    {
        // A fresh Dictionary replaces whatever syncObjectEnabled held, so entries from an earlier
        // call never mix with this one; code that kept a reference to the old instance still sees
        // that old object. No comparer is passed, so keys match by default string equality, which
        // is ordinal and case-sensitive.
        syncObjectEnabled = new Dictionary<string, int>();

        // Each line stores one pair: the string RebuildEmulator returns for the argument becomes
        // the key, and the literal on the right becomes the value. Values rise by one per line
        // from 0, so a value equals its line's position in the list counting from zero. A null key
        // would make the indexer throw ArgumentNullException and stop the fill partway, leaving
        // the entries already set in the new dictionary.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30069)] = 0;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30080)] = 1;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30093)] = 2;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30110)] = 3;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30131)] = 4;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30144)] = 5;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30159)] = 6;
        // Arguments do not rise steadily here or further down, so the size of an argument says
        // nothing about the value it gets; only its place in this list decides the value.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30954)] = 7;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30199)] = 8;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30218)] = 9;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30239)] = 10;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30256)] = 11;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30265)] = 12;
        // Argument 30276 sets code 13 here and is used again for 140 further down. If both calls
        // return the same string, this entry is overwritten, and a lookup of that key returns 140,
        // not 13.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30276)] = 13;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30289)] = 14;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30302)] = 15;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30313)] = 16;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30322)] = 17;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30329)] = 18;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30336)] = 19;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30347)] = 20;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30356)] = 21;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30365)] = 22;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30372)] = 23;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30383)] = 24;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30394)] = 25;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30403)] = 26;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30414)] = 27;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30433)] = 28;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30442)] = 29;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30453)] = 30;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30468)] = 31;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30485)] = 32;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30490)] = 33;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30493)] = 34;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30496)] = 35;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30499)] = 36;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30502)] = 37;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30505)] = 38;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30508)] = 39;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30511)] = 40;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30514)] = 41;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30517)] = 42;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30520)] = 43;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30523)] = 44;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30526)] = 45;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30529)] = 46;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30532)] = 47;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30535)] = 48;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30538)] = 49;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30541)] = 50;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30544)] = 51;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30547)] = 52;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30550)] = 53;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30553)] = 54;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30556)] = 55;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30559)] = 56;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30562)] = 57;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30565)] = 58;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30568)] = 59;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30591)] = 60;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30610)] = 61;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30635)] = 62;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30658)] = 63;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31376)] = 64;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30698)] = 65;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30701)] = 66;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30704)] = 67;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(28812)] = 68;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30707)] = 69;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30710)] = 70;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(29210)] = 71;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30713)] = 72;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30716)] = 73;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30719)] = 74;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30722)] = 75;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30725)] = 76;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30728)] = 77;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30731)] = 78;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30734)] = 79;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30737)] = 80;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30740)] = 81;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30743)] = 82;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30746)] = 83;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30749)] = 84;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30752)] = 85;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30755)] = 86;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30758)] = 87;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30761)] = 88;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30764)] = 89;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30767)] = 90;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30770)] = 91;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30789)] = 92;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30796)] = 93;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30817)] = 94;
        // Argument 31188 first appears here for 95 and is passed again for 97, 109, 111, 112, 117
        // and 125. Setting through the indexer replaces an existing key's value rather than
        // throwing, as Add would on the second occurrence. If the calls return equal strings, each
        // repeat overwrites the one before, and when the method ends that key maps to 125.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 95;
        // Argument 37162 is used only once, so it keeps 96 even though it sits between two uses of
        // 31188; each line's value depends only on its position.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(37162)] = 96;
        // A repeated key leaves one entry, so Count after the method can be below 223, and
        // overwritten values such as 95 here cannot be reached by any lookup. Different arguments
        // that yield equal strings would collide the same way.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 97;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31201)] = 98;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30909)] = 99;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31230)] = 100;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31311)] = 101;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31108)] = 102;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31121)] = 103;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31398)] = 104;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31328)] = 105;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32422)] = 106;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31029)] = 107;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31630)] = 108;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 109;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32535)] = 110;
        // Two repeats of 31188 in a row assign 111 and then 112; given equal strings, the second
        // replaces the first at once.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 111;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 112;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30679)] = 113;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30178)] = 114;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30977)] = 115;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31255)] = 116;
        // Another repeat of 31188; following the trace from 95 upward, the key now holds 117 and
        // changes once more below.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 117;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31095)] = 118;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31563)] = 119;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31419)] = 120;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31783)] = 121;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32887)] = 122;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31056)] = 123;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31708)] = 124;
        // Last use of 31188, so under equal strings 125 is the value that survives for this key
        // after the method returns.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31188)] = 125;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(33000)] = 126;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32516)] = 127;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30838)] = 128;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30859)] = 129;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30868)] = 130;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30937)] = 131;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30902)] = 132;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31888)] = 133;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30922)] = 134;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31473)] = 135;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32064)] = 136;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31581)] = 137;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31002)] = 138;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31757)] = 139;
        // Second use of 30276. After this line, the key first set to 13 holds 140, provided equal
        // arguments give equal strings.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(30276)] = 140;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31981)] = 141;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31430)] = 142;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31907)] = 143;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31824)] = 144;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31958)] = 145;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32037)] = 146;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31387)] = 147;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31778)] = 148;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31169)] = 149;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31140)] = 150;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31499)] = 151;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31734)] = 152;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31635)] = 153;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31282)] = 154;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31854)] = 155;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31809)] = 156;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31931)] = 157;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31351)] = 158;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32138)] = 159;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32083)] = 160;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32096)] = 161;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32162)] = 162;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32119)] = 163;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32151)] = 164;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31576)] = 165;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32175)] = 166;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32247)] = 167;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32192)] = 168;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32205)] = 169;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32228)] = 170;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32315)] = 171;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32260)] = 172;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32273)] = 173;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32296)] = 174;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31802)] = 175;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32328)] = 176;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32396)] = 177;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32341)] = 178;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32354)] = 179;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32409)] = 180;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32377)] = 181;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32020)] = 182;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31617)] = 183;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32490)] = 184;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32435)] = 185;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32448)] = 186;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32471)] = 187;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32503)] = 188;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31843)] = 189;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31713)] = 190;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32603)] = 191;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32548)] = 192;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32561)] = 193;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32627)] = 194;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32584)] = 195;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32616)] = 196;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31660)] = 197;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32640)] = 198;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32712)] = 199;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32657)] = 200;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32670)] = 201;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32693)] = 202;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32780)] = 203;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32725)] = 204;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32738)] = 205;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32761)] = 206;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32013)] = 207;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32793)] = 208;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32861)] = 209;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32806)] = 210;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32819)] = 211;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32874)] = 212;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32842)] = 213;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31875)] = 214;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31695)] = 215;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32955)] = 216;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32900)] = 217;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32913)] = 218;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32936)] = 219;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32968)] = 220;
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(31920)] = 221;
        // The final entry gives 222, the highest code, after 223 assignments in all, so the
        // largest value is one less than the number of lines. Nothing follows, so the table is
        // complete once this line runs. Any string not produced by these calls has no entry, and
        // reading it with the indexer throws KeyNotFoundException, so lookups of unknown strings
        // need TryGetValue or ContainsKey.
        syncObjectEnabled[BuilderDesigner.RebuildEmulator(32981)] = 222;
    }
}
}
