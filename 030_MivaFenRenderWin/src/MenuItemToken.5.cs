/*
 * Two static methods each build a lookup table that maps strings to consecutive integers from 0
 * through 222, and store it in a static dictionary member. Each key comes from calling
 * Pane.SplitSolution with an integer argument. SearchDirectory fills nodeInstance and
 * ToggleTreeNode fills parentOutput, using the same argument and the same value in every position,
 * so the two tables have equal contents. Each call discards the previous dictionary and builds a
 * new one, so calling either method again resets its table rather than adding to it. The tables
 * keep no other state and neither method depends on the other having run first.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class MenuItemToken : BuilderDictionary
    {
        /// <summary>
        /// Rebuilds nodeInstance from scratch. It calls Pane.SplitSolution 223 times, once per
        /// entry, so each call allocates a fresh Dictionary&lt;string, int&gt; and repeats all of
        /// that work. The method takes no input and returns nothing; its whole result is the new
        /// dictionary left in the static member. Because the member is reached from a static method
        /// with no instance, the table is shared by all MenuItemToken instances. Code that looks a
        /// name up gets the integer assigned here, or a KeyNotFoundException from the indexer, or
        /// false from TryGetValue, when the string is not a key.
        /// </summary>
        private static void SearchDirectory()
        {
            // A new dictionary replaces any earlier one, so entries added by other code since the
            // last rebuild are lost. Code that kept a reference to the old dictionary keeps seeing
            // the old contents. The default string comparer is used, so lookups are ordinal and
            // case-sensitive: a name must match the SplitSolution result character for character,
            // with no trimming or case folding.
            nodeInstance = new Dictionary<string, int>();
            // Every assignment uses the indexer setter, not Add. When a key is already present,
            // the setter replaces its value and throws no exception, while Add would throw
            // ArgumentException. That difference decides what happens for the repeated arguments
            // further down. A null key would still throw ArgumentNullException, so each
            // SplitSolution call used here must return a non-null string.
            nodeInstance[Pane.SplitSolution(30069)] = 0;
            nodeInstance[Pane.SplitSolution(30080)] = 1;
            nodeInstance[Pane.SplitSolution(30093)] = 2;
            nodeInstance[Pane.SplitSolution(30110)] = 3;
            nodeInstance[Pane.SplitSolution(30131)] = 4;
            nodeInstance[Pane.SplitSolution(30144)] = 5;
            nodeInstance[Pane.SplitSolution(30159)] = 6;
            nodeInstance[Pane.SplitSolution(30954)] = 7;
            nodeInstance[Pane.SplitSolution(30199)] = 8;
            nodeInstance[Pane.SplitSolution(30218)] = 9;
            nodeInstance[Pane.SplitSolution(30239)] = 10;
            nodeInstance[Pane.SplitSolution(30256)] = 11;
            nodeInstance[Pane.SplitSolution(30265)] = 12;
            // Argument 30276 is used again for value 140. If SplitSolution returns equal strings
            // for equal arguments, the later assignment overwrites this one. A lookup of that key
            // then yields 140, and no key maps to 13.
            nodeInstance[Pane.SplitSolution(30276)] = 13;
            nodeInstance[Pane.SplitSolution(30289)] = 14;
            nodeInstance[Pane.SplitSolution(30302)] = 15;
            nodeInstance[Pane.SplitSolution(30313)] = 16;
            nodeInstance[Pane.SplitSolution(30322)] = 17;
            nodeInstance[Pane.SplitSolution(30329)] = 18;
            nodeInstance[Pane.SplitSolution(30336)] = 19;
            nodeInstance[Pane.SplitSolution(30347)] = 20;
            nodeInstance[Pane.SplitSolution(30356)] = 21;
            nodeInstance[Pane.SplitSolution(30365)] = 22;
            nodeInstance[Pane.SplitSolution(30372)] = 23;
            nodeInstance[Pane.SplitSolution(30383)] = 24;
            nodeInstance[Pane.SplitSolution(30394)] = 25;
            nodeInstance[Pane.SplitSolution(30403)] = 26;
            nodeInstance[Pane.SplitSolution(30414)] = 27;
            nodeInstance[Pane.SplitSolution(30433)] = 28;
            nodeInstance[Pane.SplitSolution(30442)] = 29;
            nodeInstance[Pane.SplitSolution(30453)] = 30;
            nodeInstance[Pane.SplitSolution(30468)] = 31;
            nodeInstance[Pane.SplitSolution(30485)] = 32;
            nodeInstance[Pane.SplitSolution(30490)] = 33;
            nodeInstance[Pane.SplitSolution(30493)] = 34;
            // Values keep rising by exactly one per line, so the value of an entry equals its
            // position in the sequence, counting from 0. The arguments do not follow that order
            // and their gaps vary, for example 30954 at value 7 and 28812 at value 68. So no
            // entry's value can be worked out from its argument; the table has to be read line by
            // line.
            nodeInstance[Pane.SplitSolution(30496)] = 35;
            nodeInstance[Pane.SplitSolution(30499)] = 36;
            nodeInstance[Pane.SplitSolution(30502)] = 37;
            nodeInstance[Pane.SplitSolution(30505)] = 38;
            nodeInstance[Pane.SplitSolution(30508)] = 39;
            nodeInstance[Pane.SplitSolution(30511)] = 40;
            nodeInstance[Pane.SplitSolution(30514)] = 41;
            nodeInstance[Pane.SplitSolution(30517)] = 42;
            nodeInstance[Pane.SplitSolution(30520)] = 43;
            nodeInstance[Pane.SplitSolution(30523)] = 44;
            nodeInstance[Pane.SplitSolution(30526)] = 45;
            nodeInstance[Pane.SplitSolution(30529)] = 46;
            nodeInstance[Pane.SplitSolution(30532)] = 47;
            nodeInstance[Pane.SplitSolution(30535)] = 48;
            nodeInstance[Pane.SplitSolution(30538)] = 49;
            nodeInstance[Pane.SplitSolution(30541)] = 50;
            nodeInstance[Pane.SplitSolution(30544)] = 51;
            nodeInstance[Pane.SplitSolution(30547)] = 52;
            nodeInstance[Pane.SplitSolution(30550)] = 53;
            nodeInstance[Pane.SplitSolution(30553)] = 54;
            nodeInstance[Pane.SplitSolution(30556)] = 55;
            nodeInstance[Pane.SplitSolution(30559)] = 56;
            nodeInstance[Pane.SplitSolution(30562)] = 57;
            nodeInstance[Pane.SplitSolution(30565)] = 58;
            nodeInstance[Pane.SplitSolution(30568)] = 59;
            nodeInstance[Pane.SplitSolution(30591)] = 60;
            nodeInstance[Pane.SplitSolution(30610)] = 61;
            nodeInstance[Pane.SplitSolution(30635)] = 62;
            nodeInstance[Pane.SplitSolution(30658)] = 63;
            nodeInstance[Pane.SplitSolution(31376)] = 64;
            nodeInstance[Pane.SplitSolution(30698)] = 65;
            nodeInstance[Pane.SplitSolution(30701)] = 66;
            nodeInstance[Pane.SplitSolution(30704)] = 67;
            nodeInstance[Pane.SplitSolution(28812)] = 68;
            nodeInstance[Pane.SplitSolution(30707)] = 69;
            nodeInstance[Pane.SplitSolution(30710)] = 70;
            nodeInstance[Pane.SplitSolution(29210)] = 71;
            nodeInstance[Pane.SplitSolution(30713)] = 72;
            nodeInstance[Pane.SplitSolution(30716)] = 73;
            nodeInstance[Pane.SplitSolution(30719)] = 74;
            nodeInstance[Pane.SplitSolution(30722)] = 75;
            nodeInstance[Pane.SplitSolution(30725)] = 76;
            nodeInstance[Pane.SplitSolution(30728)] = 77;
            nodeInstance[Pane.SplitSolution(30731)] = 78;
            nodeInstance[Pane.SplitSolution(30734)] = 79;
            nodeInstance[Pane.SplitSolution(30737)] = 80;
            nodeInstance[Pane.SplitSolution(30740)] = 81;
            nodeInstance[Pane.SplitSolution(30743)] = 82;
            nodeInstance[Pane.SplitSolution(30746)] = 83;
            nodeInstance[Pane.SplitSolution(30749)] = 84;
            nodeInstance[Pane.SplitSolution(30752)] = 85;
            nodeInstance[Pane.SplitSolution(30755)] = 86;
            nodeInstance[Pane.SplitSolution(30758)] = 87;
            nodeInstance[Pane.SplitSolution(30761)] = 88;
            nodeInstance[Pane.SplitSolution(30764)] = 89;
            nodeInstance[Pane.SplitSolution(30767)] = 90;
            nodeInstance[Pane.SplitSolution(30770)] = 91;
            nodeInstance[Pane.SplitSolution(30789)] = 92;
            nodeInstance[Pane.SplitSolution(30796)] = 93;
            nodeInstance[Pane.SplitSolution(30817)] = 94;
            // This is the first of seven uses of argument 31188, which is assigned values 95, 97,
            // 109, 111, 112, 117 and 125 in that order. If the same argument always yields the
            // same string, each later assignment replaces the earlier one. The key ends up holding
            // 125, and values 95, 97, 109, 111, 112 and 117 are not reachable through that key.
            nodeInstance[Pane.SplitSolution(31188)] = 95;
            // Argument 37162 is much larger than its neighbours, but the dictionary only sees the
            // returned string. The position of an entry in this list does not affect lookup, apart
            // from the overwrite rule for equal keys.
            nodeInstance[Pane.SplitSolution(37162)] = 96;
            // Second use of 31188. Under the overwrite rule this replaces value 95 with 97, and
            // the entry count does not grow.
            nodeInstance[Pane.SplitSolution(31188)] = 97;
            nodeInstance[Pane.SplitSolution(31201)] = 98;
            nodeInstance[Pane.SplitSolution(30909)] = 99;
            nodeInstance[Pane.SplitSolution(31230)] = 100;
            nodeInstance[Pane.SplitSolution(31311)] = 101;
            nodeInstance[Pane.SplitSolution(31108)] = 102;
            nodeInstance[Pane.SplitSolution(31121)] = 103;
            nodeInstance[Pane.SplitSolution(31398)] = 104;
            nodeInstance[Pane.SplitSolution(31328)] = 105;
            nodeInstance[Pane.SplitSolution(32422)] = 106;
            nodeInstance[Pane.SplitSolution(31029)] = 107;
            nodeInstance[Pane.SplitSolution(31630)] = 108;
            // Third use of 31188. It overwrites the earlier value with 109 and adds no new entry.
            nodeInstance[Pane.SplitSolution(31188)] = 109;
            nodeInstance[Pane.SplitSolution(32535)] = 110;
            nodeInstance[Pane.SplitSolution(31188)] = 111;
            // The fourth and fifth uses of 31188, here and on the line before, each overwrite the
            // value again: first with 111, then with 112.
            nodeInstance[Pane.SplitSolution(31188)] = 112;
            nodeInstance[Pane.SplitSolution(30679)] = 113;
            nodeInstance[Pane.SplitSolution(30178)] = 114;
            nodeInstance[Pane.SplitSolution(30977)] = 115;
            nodeInstance[Pane.SplitSolution(31255)] = 116;
            // Sixth use of 31188. It sets the value to 117, which is overwritten once more further
            // on.
            nodeInstance[Pane.SplitSolution(31188)] = 117;
            nodeInstance[Pane.SplitSolution(31095)] = 118;
            nodeInstance[Pane.SplitSolution(31563)] = 119;
            nodeInstance[Pane.SplitSolution(31419)] = 120;
            nodeInstance[Pane.SplitSolution(31783)] = 121;
            nodeInstance[Pane.SplitSolution(32887)] = 122;
            nodeInstance[Pane.SplitSolution(31056)] = 123;
            nodeInstance[Pane.SplitSolution(31708)] = 124;
            // Last use of 31188, so 125 is the value that key keeps after the method returns.
            // Moving this line earlier or later would change which number the key ends with. With
            // this argument and 30276 both repeated, and equal arguments giving equal strings, the
            // table holds at most 216 entries for 223 assignments (223 minus 6 repeats of 31188
            // minus 1 repeat of 30276). Different arguments that happen to give the same string
            // would lower that count further.
            nodeInstance[Pane.SplitSolution(31188)] = 125;
            nodeInstance[Pane.SplitSolution(33000)] = 126;
            nodeInstance[Pane.SplitSolution(32516)] = 127;
            nodeInstance[Pane.SplitSolution(30838)] = 128;
            nodeInstance[Pane.SplitSolution(30859)] = 129;
            nodeInstance[Pane.SplitSolution(30868)] = 130;
            nodeInstance[Pane.SplitSolution(30937)] = 131;
            nodeInstance[Pane.SplitSolution(30902)] = 132;
            nodeInstance[Pane.SplitSolution(31888)] = 133;
            nodeInstance[Pane.SplitSolution(30922)] = 134;
            nodeInstance[Pane.SplitSolution(31473)] = 135;
            nodeInstance[Pane.SplitSolution(32064)] = 136;
            nodeInstance[Pane.SplitSolution(31581)] = 137;
            nodeInstance[Pane.SplitSolution(31002)] = 138;
            nodeInstance[Pane.SplitSolution(31757)] = 139;
            // Second use of 30276. It replaces value 13 with 140 under the overwrite rule, so 140
            // is what this key keeps.
            nodeInstance[Pane.SplitSolution(30276)] = 140;
            nodeInstance[Pane.SplitSolution(31981)] = 141;
            nodeInstance[Pane.SplitSolution(31430)] = 142;
            nodeInstance[Pane.SplitSolution(31907)] = 143;
            nodeInstance[Pane.SplitSolution(31824)] = 144;
            nodeInstance[Pane.SplitSolution(31958)] = 145;
            nodeInstance[Pane.SplitSolution(32037)] = 146;
            nodeInstance[Pane.SplitSolution(31387)] = 147;
            nodeInstance[Pane.SplitSolution(31778)] = 148;
            nodeInstance[Pane.SplitSolution(31169)] = 149;
            nodeInstance[Pane.SplitSolution(31140)] = 150;
            nodeInstance[Pane.SplitSolution(31499)] = 151;
            nodeInstance[Pane.SplitSolution(31734)] = 152;
            nodeInstance[Pane.SplitSolution(31635)] = 153;
            nodeInstance[Pane.SplitSolution(31282)] = 154;
            nodeInstance[Pane.SplitSolution(31854)] = 155;
            nodeInstance[Pane.SplitSolution(31809)] = 156;
            nodeInstance[Pane.SplitSolution(31931)] = 157;
            nodeInstance[Pane.SplitSolution(31351)] = 158;
            nodeInstance[Pane.SplitSolution(32138)] = 159;
            nodeInstance[Pane.SplitSolution(32083)] = 160;
            nodeInstance[Pane.SplitSolution(32096)] = 161;
            nodeInstance[Pane.SplitSolution(32162)] = 162;
            nodeInstance[Pane.SplitSolution(32119)] = 163;
            nodeInstance[Pane.SplitSolution(32151)] = 164;
            nodeInstance[Pane.SplitSolution(31576)] = 165;
            nodeInstance[Pane.SplitSolution(32175)] = 166;
            nodeInstance[Pane.SplitSolution(32247)] = 167;
            nodeInstance[Pane.SplitSolution(32192)] = 168;
            nodeInstance[Pane.SplitSolution(32205)] = 169;
            nodeInstance[Pane.SplitSolution(32228)] = 170;
            nodeInstance[Pane.SplitSolution(32315)] = 171;
            nodeInstance[Pane.SplitSolution(32260)] = 172;
            nodeInstance[Pane.SplitSolution(32273)] = 173;
            nodeInstance[Pane.SplitSolution(32296)] = 174;
            nodeInstance[Pane.SplitSolution(31802)] = 175;
            nodeInstance[Pane.SplitSolution(32328)] = 176;
            nodeInstance[Pane.SplitSolution(32396)] = 177;
            nodeInstance[Pane.SplitSolution(32341)] = 178;
            nodeInstance[Pane.SplitSolution(32354)] = 179;
            nodeInstance[Pane.SplitSolution(32409)] = 180;
            nodeInstance[Pane.SplitSolution(32377)] = 181;
            nodeInstance[Pane.SplitSolution(32020)] = 182;
            nodeInstance[Pane.SplitSolution(31617)] = 183;
            nodeInstance[Pane.SplitSolution(32490)] = 184;
            nodeInstance[Pane.SplitSolution(32435)] = 185;
            nodeInstance[Pane.SplitSolution(32448)] = 186;
            nodeInstance[Pane.SplitSolution(32471)] = 187;
            nodeInstance[Pane.SplitSolution(32503)] = 188;
            nodeInstance[Pane.SplitSolution(31843)] = 189;
            nodeInstance[Pane.SplitSolution(31713)] = 190;
            nodeInstance[Pane.SplitSolution(32603)] = 191;
            nodeInstance[Pane.SplitSolution(32548)] = 192;
            nodeInstance[Pane.SplitSolution(32561)] = 193;
            nodeInstance[Pane.SplitSolution(32627)] = 194;
            nodeInstance[Pane.SplitSolution(32584)] = 195;
            nodeInstance[Pane.SplitSolution(32616)] = 196;
            nodeInstance[Pane.SplitSolution(31660)] = 197;
            nodeInstance[Pane.SplitSolution(32640)] = 198;
            nodeInstance[Pane.SplitSolution(32712)] = 199;
            nodeInstance[Pane.SplitSolution(32657)] = 200;
            nodeInstance[Pane.SplitSolution(32670)] = 201;
            nodeInstance[Pane.SplitSolution(32693)] = 202;
            nodeInstance[Pane.SplitSolution(32780)] = 203;
            nodeInstance[Pane.SplitSolution(32725)] = 204;
            nodeInstance[Pane.SplitSolution(32738)] = 205;
            nodeInstance[Pane.SplitSolution(32761)] = 206;
            nodeInstance[Pane.SplitSolution(32013)] = 207;
            nodeInstance[Pane.SplitSolution(32793)] = 208;
            nodeInstance[Pane.SplitSolution(32861)] = 209;
            nodeInstance[Pane.SplitSolution(32806)] = 210;
            nodeInstance[Pane.SplitSolution(32819)] = 211;
            nodeInstance[Pane.SplitSolution(32874)] = 212;
            nodeInstance[Pane.SplitSolution(32842)] = 213;
            nodeInstance[Pane.SplitSolution(31875)] = 214;
            nodeInstance[Pane.SplitSolution(31695)] = 215;
            nodeInstance[Pane.SplitSolution(32955)] = 216;
            nodeInstance[Pane.SplitSolution(32900)] = 217;
            nodeInstance[Pane.SplitSolution(32913)] = 218;
            nodeInstance[Pane.SplitSolution(32936)] = 219;
            nodeInstance[Pane.SplitSolution(32968)] = 220;
            nodeInstance[Pane.SplitSolution(31920)] = 221;
            // Final entry. After this line the dictionary is complete, and its largest value is
            // 222. Any code that sizes an array or range from these values needs room for index
            // 222, that is 223 slots. Fewer are needed if it only covers values still reachable
            // after the overwrites.
            nodeInstance[Pane.SplitSolution(32981)] = 222;
        }

        /// <summary>
        /// Rebuilds parentOutput with the same sequence of SplitSolution arguments and values as
        /// SearchDirectory uses for nodeInstance. The two members end up with equal but separate
        /// dictionaries. A change to one table does not reach the other, so an edit meant for both
        /// has to be made in both methods, keeping the same order. That order matters, because for
        /// repeated keys the last assignment decides the final value.
        /// </summary>
        private static void ToggleTreeNode()
        {
            // Assigning a new dictionary drops whatever parentOutput held before. Readers holding
            // the old reference are not affected. Lookups against the new table use ordinal,
            // case-sensitive string comparison.
            parentOutput = new Dictionary<string, int>();
            // The indexer setter is used here too, so repeated keys overwrite instead of throwing.
            // The one requirement on each key is that SplitSolution does not return null, which
            // the setter would reject with ArgumentNullException.
            parentOutput[Pane.SplitSolution(30069)] = 0;
            parentOutput[Pane.SplitSolution(30080)] = 1;
            parentOutput[Pane.SplitSolution(30093)] = 2;
            parentOutput[Pane.SplitSolution(30110)] = 3;
            parentOutput[Pane.SplitSolution(30131)] = 4;
            parentOutput[Pane.SplitSolution(30144)] = 5;
            parentOutput[Pane.SplitSolution(30159)] = 6;
            parentOutput[Pane.SplitSolution(30954)] = 7;
            parentOutput[Pane.SplitSolution(30199)] = 8;
            parentOutput[Pane.SplitSolution(30218)] = 9;
            parentOutput[Pane.SplitSolution(30239)] = 10;
            parentOutput[Pane.SplitSolution(30256)] = 11;
            parentOutput[Pane.SplitSolution(30265)] = 12;
            // Same repeated argument as in the other table: 30276 is assigned again at value 140,
            // which overwrites 13 when the strings are equal.
            parentOutput[Pane.SplitSolution(30276)] = 13;
            parentOutput[Pane.SplitSolution(30289)] = 14;
            parentOutput[Pane.SplitSolution(30302)] = 15;
            parentOutput[Pane.SplitSolution(30313)] = 16;
            parentOutput[Pane.SplitSolution(30322)] = 17;
            parentOutput[Pane.SplitSolution(30329)] = 18;
            parentOutput[Pane.SplitSolution(30336)] = 19;
            parentOutput[Pane.SplitSolution(30347)] = 20;
            parentOutput[Pane.SplitSolution(30356)] = 21;
            parentOutput[Pane.SplitSolution(30365)] = 22;
            parentOutput[Pane.SplitSolution(30372)] = 23;
            parentOutput[Pane.SplitSolution(30383)] = 24;
            parentOutput[Pane.SplitSolution(30394)] = 25;
            parentOutput[Pane.SplitSolution(30403)] = 26;
            parentOutput[Pane.SplitSolution(30414)] = 27;
            parentOutput[Pane.SplitSolution(30433)] = 28;
            parentOutput[Pane.SplitSolution(30442)] = 29;
            parentOutput[Pane.SplitSolution(30453)] = 30;
            parentOutput[Pane.SplitSolution(30468)] = 31;
            parentOutput[Pane.SplitSolution(30485)] = 32;
            parentOutput[Pane.SplitSolution(30490)] = 33;
            parentOutput[Pane.SplitSolution(30493)] = 34;
            parentOutput[Pane.SplitSolution(30496)] = 35;
            parentOutput[Pane.SplitSolution(30499)] = 36;
            parentOutput[Pane.SplitSolution(30502)] = 37;
            parentOutput[Pane.SplitSolution(30505)] = 38;
            parentOutput[Pane.SplitSolution(30508)] = 39;
            parentOutput[Pane.SplitSolution(30511)] = 40;
            parentOutput[Pane.SplitSolution(30514)] = 41;
            parentOutput[Pane.SplitSolution(30517)] = 42;
            parentOutput[Pane.SplitSolution(30520)] = 43;
            parentOutput[Pane.SplitSolution(30523)] = 44;
            parentOutput[Pane.SplitSolution(30526)] = 45;
            parentOutput[Pane.SplitSolution(30529)] = 46;
            parentOutput[Pane.SplitSolution(30532)] = 47;
            parentOutput[Pane.SplitSolution(30535)] = 48;
            parentOutput[Pane.SplitSolution(30538)] = 49;
            parentOutput[Pane.SplitSolution(30541)] = 50;
            parentOutput[Pane.SplitSolution(30544)] = 51;
            parentOutput[Pane.SplitSolution(30547)] = 52;
            parentOutput[Pane.SplitSolution(30550)] = 53;
            parentOutput[Pane.SplitSolution(30553)] = 54;
            parentOutput[Pane.SplitSolution(30556)] = 55;
            parentOutput[Pane.SplitSolution(30559)] = 56;
            parentOutput[Pane.SplitSolution(30562)] = 57;
            parentOutput[Pane.SplitSolution(30565)] = 58;
            parentOutput[Pane.SplitSolution(30568)] = 59;
            parentOutput[Pane.SplitSolution(30591)] = 60;
            parentOutput[Pane.SplitSolution(30610)] = 61;
            parentOutput[Pane.SplitSolution(30635)] = 62;
            parentOutput[Pane.SplitSolution(30658)] = 63;
            parentOutput[Pane.SplitSolution(31376)] = 64;
            parentOutput[Pane.SplitSolution(30698)] = 65;
            parentOutput[Pane.SplitSolution(30701)] = 66;
            parentOutput[Pane.SplitSolution(30704)] = 67;
            parentOutput[Pane.SplitSolution(28812)] = 68;
            parentOutput[Pane.SplitSolution(30707)] = 69;
            parentOutput[Pane.SplitSolution(30710)] = 70;
            parentOutput[Pane.SplitSolution(29210)] = 71;
            parentOutput[Pane.SplitSolution(30713)] = 72;
            parentOutput[Pane.SplitSolution(30716)] = 73;
            parentOutput[Pane.SplitSolution(30719)] = 74;
            parentOutput[Pane.SplitSolution(30722)] = 75;
            parentOutput[Pane.SplitSolution(30725)] = 76;
            parentOutput[Pane.SplitSolution(30728)] = 77;
            parentOutput[Pane.SplitSolution(30731)] = 78;
            parentOutput[Pane.SplitSolution(30734)] = 79;
            parentOutput[Pane.SplitSolution(30737)] = 80;
            parentOutput[Pane.SplitSolution(30740)] = 81;
            parentOutput[Pane.SplitSolution(30743)] = 82;
            parentOutput[Pane.SplitSolution(30746)] = 83;
            parentOutput[Pane.SplitSolution(30749)] = 84;
            parentOutput[Pane.SplitSolution(30752)] = 85;
            parentOutput[Pane.SplitSolution(30755)] = 86;
            parentOutput[Pane.SplitSolution(30758)] = 87;
            parentOutput[Pane.SplitSolution(30761)] = 88;
            parentOutput[Pane.SplitSolution(30764)] = 89;
            parentOutput[Pane.SplitSolution(30767)] = 90;
            parentOutput[Pane.SplitSolution(30770)] = 91;
            parentOutput[Pane.SplitSolution(30789)] = 92;
            parentOutput[Pane.SplitSolution(30796)] = 93;
            parentOutput[Pane.SplitSolution(30817)] = 94;
            // First of the seven uses of 31188 in this table, at values 95, 97, 109, 111, 112, 117
            // and 125. As in SearchDirectory, the key keeps only the last of these, 125.
            parentOutput[Pane.SplitSolution(31188)] = 95;
            parentOutput[Pane.SplitSolution(37162)] = 96;
            // Overwrites 95 with 97 for the same key when SplitSolution is consistent for equal
            // arguments. No second entry is created.
            parentOutput[Pane.SplitSolution(31188)] = 97;
            parentOutput[Pane.SplitSolution(31201)] = 98;
            parentOutput[Pane.SplitSolution(30909)] = 99;
            parentOutput[Pane.SplitSolution(31230)] = 100;
            parentOutput[Pane.SplitSolution(31311)] = 101;
            parentOutput[Pane.SplitSolution(31108)] = 102;
            parentOutput[Pane.SplitSolution(31121)] = 103;
            parentOutput[Pane.SplitSolution(31398)] = 104;
            parentOutput[Pane.SplitSolution(31328)] = 105;
            parentOutput[Pane.SplitSolution(32422)] = 106;
            parentOutput[Pane.SplitSolution(31029)] = 107;
            parentOutput[Pane.SplitSolution(31630)] = 108;
            parentOutput[Pane.SplitSolution(31188)] = 109;
            parentOutput[Pane.SplitSolution(32535)] = 110;
            parentOutput[Pane.SplitSolution(31188)] = 111;
            parentOutput[Pane.SplitSolution(31188)] = 112;
            parentOutput[Pane.SplitSolution(30679)] = 113;
            parentOutput[Pane.SplitSolution(30178)] = 114;
            parentOutput[Pane.SplitSolution(30977)] = 115;
            parentOutput[Pane.SplitSolution(31255)] = 116;
            parentOutput[Pane.SplitSolution(31188)] = 117;
            parentOutput[Pane.SplitSolution(31095)] = 118;
            parentOutput[Pane.SplitSolution(31563)] = 119;
            parentOutput[Pane.SplitSolution(31419)] = 120;
            parentOutput[Pane.SplitSolution(31783)] = 121;
            parentOutput[Pane.SplitSolution(32887)] = 122;
            parentOutput[Pane.SplitSolution(31056)] = 123;
            parentOutput[Pane.SplitSolution(31708)] = 124;
            // Last use of 31188 in this method, so parentOutput maps that key to 125. This matches
            // the value nodeInstance holds for it, keeping the two tables equal.
            parentOutput[Pane.SplitSolution(31188)] = 125;
            parentOutput[Pane.SplitSolution(33000)] = 126;
            parentOutput[Pane.SplitSolution(32516)] = 127;
            parentOutput[Pane.SplitSolution(30838)] = 128;
            parentOutput[Pane.SplitSolution(30859)] = 129;
            parentOutput[Pane.SplitSolution(30868)] = 130;
            parentOutput[Pane.SplitSolution(30937)] = 131;
            parentOutput[Pane.SplitSolution(30902)] = 132;
            parentOutput[Pane.SplitSolution(31888)] = 133;
            parentOutput[Pane.SplitSolution(30922)] = 134;
            parentOutput[Pane.SplitSolution(31473)] = 135;
            parentOutput[Pane.SplitSolution(32064)] = 136;
            parentOutput[Pane.SplitSolution(31581)] = 137;
            parentOutput[Pane.SplitSolution(31002)] = 138;
            parentOutput[Pane.SplitSolution(31757)] = 139;
            // Repeat of 30276. It leaves the key mapped to 140 here as well, so the two tables
            // agree on this entry too.
            parentOutput[Pane.SplitSolution(30276)] = 140;
            parentOutput[Pane.SplitSolution(31981)] = 141;
            parentOutput[Pane.SplitSolution(31430)] = 142;
            parentOutput[Pane.SplitSolution(31907)] = 143;
            parentOutput[Pane.SplitSolution(31824)] = 144;
            parentOutput[Pane.SplitSolution(31958)] = 145;
            parentOutput[Pane.SplitSolution(32037)] = 146;
            parentOutput[Pane.SplitSolution(31387)] = 147;
            parentOutput[Pane.SplitSolution(31778)] = 148;
            parentOutput[Pane.SplitSolution(31169)] = 149;
            parentOutput[Pane.SplitSolution(31140)] = 150;
            parentOutput[Pane.SplitSolution(31499)] = 151;
            parentOutput[Pane.SplitSolution(31734)] = 152;
            parentOutput[Pane.SplitSolution(31635)] = 153;
            parentOutput[Pane.SplitSolution(31282)] = 154;
            parentOutput[Pane.SplitSolution(31854)] = 155;
            parentOutput[Pane.SplitSolution(31809)] = 156;
            parentOutput[Pane.SplitSolution(31931)] = 157;
            parentOutput[Pane.SplitSolution(31351)] = 158;
            parentOutput[Pane.SplitSolution(32138)] = 159;
            parentOutput[Pane.SplitSolution(32083)] = 160;
            parentOutput[Pane.SplitSolution(32096)] = 161;
            parentOutput[Pane.SplitSolution(32162)] = 162;
            parentOutput[Pane.SplitSolution(32119)] = 163;
            parentOutput[Pane.SplitSolution(32151)] = 164;
            parentOutput[Pane.SplitSolution(31576)] = 165;
            parentOutput[Pane.SplitSolution(32175)] = 166;
            parentOutput[Pane.SplitSolution(32247)] = 167;
            parentOutput[Pane.SplitSolution(32192)] = 168;
            parentOutput[Pane.SplitSolution(32205)] = 169;
            parentOutput[Pane.SplitSolution(32228)] = 170;
            parentOutput[Pane.SplitSolution(32315)] = 171;
            parentOutput[Pane.SplitSolution(32260)] = 172;
            parentOutput[Pane.SplitSolution(32273)] = 173;
            parentOutput[Pane.SplitSolution(32296)] = 174;
            parentOutput[Pane.SplitSolution(31802)] = 175;
            parentOutput[Pane.SplitSolution(32328)] = 176;
            parentOutput[Pane.SplitSolution(32396)] = 177;
            parentOutput[Pane.SplitSolution(32341)] = 178;
            parentOutput[Pane.SplitSolution(32354)] = 179;
            parentOutput[Pane.SplitSolution(32409)] = 180;
            parentOutput[Pane.SplitSolution(32377)] = 181;
            parentOutput[Pane.SplitSolution(32020)] = 182;
            parentOutput[Pane.SplitSolution(31617)] = 183;
            parentOutput[Pane.SplitSolution(32490)] = 184;
            parentOutput[Pane.SplitSolution(32435)] = 185;
            parentOutput[Pane.SplitSolution(32448)] = 186;
            parentOutput[Pane.SplitSolution(32471)] = 187;
            parentOutput[Pane.SplitSolution(32503)] = 188;
            parentOutput[Pane.SplitSolution(31843)] = 189;
            parentOutput[Pane.SplitSolution(31713)] = 190;
            parentOutput[Pane.SplitSolution(32603)] = 191;
            parentOutput[Pane.SplitSolution(32548)] = 192;
            parentOutput[Pane.SplitSolution(32561)] = 193;
            parentOutput[Pane.SplitSolution(32627)] = 194;
            parentOutput[Pane.SplitSolution(32584)] = 195;
            parentOutput[Pane.SplitSolution(32616)] = 196;
            parentOutput[Pane.SplitSolution(31660)] = 197;
            parentOutput[Pane.SplitSolution(32640)] = 198;
            parentOutput[Pane.SplitSolution(32712)] = 199;
            parentOutput[Pane.SplitSolution(32657)] = 200;
            parentOutput[Pane.SplitSolution(32670)] = 201;
            parentOutput[Pane.SplitSolution(32693)] = 202;
            parentOutput[Pane.SplitSolution(32780)] = 203;
            parentOutput[Pane.SplitSolution(32725)] = 204;
            parentOutput[Pane.SplitSolution(32738)] = 205;
            parentOutput[Pane.SplitSolution(32761)] = 206;
            parentOutput[Pane.SplitSolution(32013)] = 207;
            parentOutput[Pane.SplitSolution(32793)] = 208;
            parentOutput[Pane.SplitSolution(32861)] = 209;
            parentOutput[Pane.SplitSolution(32806)] = 210;
            parentOutput[Pane.SplitSolution(32819)] = 211;
            parentOutput[Pane.SplitSolution(32874)] = 212;
            parentOutput[Pane.SplitSolution(32842)] = 213;
            parentOutput[Pane.SplitSolution(31875)] = 214;
            parentOutput[Pane.SplitSolution(31695)] = 215;
            parentOutput[Pane.SplitSolution(32955)] = 216;
            parentOutput[Pane.SplitSolution(32900)] = 217;
            parentOutput[Pane.SplitSolution(32913)] = 218;
            parentOutput[Pane.SplitSolution(32936)] = 219;
            parentOutput[Pane.SplitSolution(32968)] = 220;
            parentOutput[Pane.SplitSolution(31920)] = 221;
            // Final entry, value 222. It ends the same sequence as SearchDirectory, so the two
            // tables have the same size and contents once both methods have run.
            parentOutput[Pane.SplitSolution(32981)] = 222;
        }
    }
}
