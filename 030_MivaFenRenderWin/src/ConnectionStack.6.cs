/*
 * Builds a static lookup from strings returned by PathAttribute.UpdateGroup to integer values from
 * 0 to 222. ConnectConfig puts a new Dictionary<string, Int32> into the shared static field
 * colorHandle and fills it with one indexer assignment per entry, in a fixed order. It replaces
 * the field rather than clearing it, so it has to run before any code reads colorHandle expecting
 * these entries. Some arguments appear more than once, so the finished map can hold fewer than 223
 * keys.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
    internal partial class ConnectionStack : AddinToken
    {
        /// <summary>
        /// Takes no parameters and returns nothing; its only effect is the contents of colorHandle.
        /// Each key is the string that UpdateGroup returns for an integer literal, and each value
        /// is a literal written next to it. The integer arguments themselves are never stored. Only
        /// the returned strings become keys, so lookups must use the same strings that UpdateGroup
        /// produces.
        /// </summary>
        static void ConnectConfig()
        {
            // The dictionary is created with no comparer, so keys are matched by ordinal,
            // case-sensitive string equality. The field is assigned before any entry is added. If
            // UpdateGroup throws partway through, colorHandle is left holding a partly filled map.
            // A later call builds a new map and discards the old one, but code that kept a
            // reference to the old dictionary still sees it.
            colorHandle = new Dictionary<string, Int32>();

            // The indexer setter adds a missing key or overwrites an existing one, and unlike Add
            // it never throws on a duplicate. A null key would make the setter throw
            // ArgumentNullException, leaving the map partly filled. Values are literals rather
            // than counters, so moving a line keeps its value, while a new entry needs a value
            // chosen by hand.
            colorHandle[PathAttribute.UpdateGroup(30069)] = 0;
            colorHandle[PathAttribute.UpdateGroup(30080)] = 1;
            colorHandle[PathAttribute.UpdateGroup(30093)] = 2;
            colorHandle[PathAttribute.UpdateGroup(30110)] = 3;
            colorHandle[PathAttribute.UpdateGroup(30131)] = 4;
            colorHandle[PathAttribute.UpdateGroup(30144)] = 5;
            colorHandle[PathAttribute.UpdateGroup(30159)] = 6;
            // From here the arguments are no longer in ascending order, yet the values still rise
            // by one per line. The value belongs to the written line, not to the size of its
            // argument.
            colorHandle[PathAttribute.UpdateGroup(30954)] = 7;
            colorHandle[PathAttribute.UpdateGroup(30199)] = 8;
            colorHandle[PathAttribute.UpdateGroup(30218)] = 9;
            colorHandle[PathAttribute.UpdateGroup(30239)] = 10;
            colorHandle[PathAttribute.UpdateGroup(30256)] = 11;
            colorHandle[PathAttribute.UpdateGroup(30265)] = 12;
            // First use of argument 30276, assigned 13. The same argument is assigned again
            // further down, and if both calls return equal strings the later assignment replaces
            // this one.
            colorHandle[PathAttribute.UpdateGroup(30276)] = 13;
            colorHandle[PathAttribute.UpdateGroup(30289)] = 14;
            colorHandle[PathAttribute.UpdateGroup(30302)] = 15;
            colorHandle[PathAttribute.UpdateGroup(30313)] = 16;
            colorHandle[PathAttribute.UpdateGroup(30322)] = 17;
            colorHandle[PathAttribute.UpdateGroup(30329)] = 18;
            colorHandle[PathAttribute.UpdateGroup(30336)] = 19;
            colorHandle[PathAttribute.UpdateGroup(30347)] = 20;
            colorHandle[PathAttribute.UpdateGroup(30356)] = 21;
            colorHandle[PathAttribute.UpdateGroup(30365)] = 22;
            colorHandle[PathAttribute.UpdateGroup(30372)] = 23;
            colorHandle[PathAttribute.UpdateGroup(30383)] = 24;
            colorHandle[PathAttribute.UpdateGroup(30394)] = 25;
            colorHandle[PathAttribute.UpdateGroup(30403)] = 26;
            colorHandle[PathAttribute.UpdateGroup(30414)] = 27;
            colorHandle[PathAttribute.UpdateGroup(30433)] = 28;
            colorHandle[PathAttribute.UpdateGroup(30442)] = 29;
            colorHandle[PathAttribute.UpdateGroup(30453)] = 30;
            colorHandle[PathAttribute.UpdateGroup(30468)] = 31;
            // Here a run starts in which each argument is three more than the one before, while
            // each value is one more. There is no formula linking a value to its argument, so this
            // table is the only source for the mapping.
            colorHandle[PathAttribute.UpdateGroup(30485)] = 32;
            colorHandle[PathAttribute.UpdateGroup(30490)] = 33;
            colorHandle[PathAttribute.UpdateGroup(30493)] = 34;
            colorHandle[PathAttribute.UpdateGroup(30496)] = 35;
            colorHandle[PathAttribute.UpdateGroup(30499)] = 36;
            colorHandle[PathAttribute.UpdateGroup(30502)] = 37;
            colorHandle[PathAttribute.UpdateGroup(30505)] = 38;
            colorHandle[PathAttribute.UpdateGroup(30508)] = 39;
            colorHandle[PathAttribute.UpdateGroup(30511)] = 40;
            colorHandle[PathAttribute.UpdateGroup(30514)] = 41;
            colorHandle[PathAttribute.UpdateGroup(30517)] = 42;
            colorHandle[PathAttribute.UpdateGroup(30520)] = 43;
            colorHandle[PathAttribute.UpdateGroup(30523)] = 44;
            colorHandle[PathAttribute.UpdateGroup(30526)] = 45;
            colorHandle[PathAttribute.UpdateGroup(30529)] = 46;
            colorHandle[PathAttribute.UpdateGroup(30532)] = 47;
            colorHandle[PathAttribute.UpdateGroup(30535)] = 48;
            colorHandle[PathAttribute.UpdateGroup(30538)] = 49;
            colorHandle[PathAttribute.UpdateGroup(30541)] = 50;
            colorHandle[PathAttribute.UpdateGroup(30544)] = 51;
            colorHandle[PathAttribute.UpdateGroup(30547)] = 52;
            colorHandle[PathAttribute.UpdateGroup(30550)] = 53;
            colorHandle[PathAttribute.UpdateGroup(30553)] = 54;
            colorHandle[PathAttribute.UpdateGroup(30556)] = 55;
            colorHandle[PathAttribute.UpdateGroup(30559)] = 56;
            colorHandle[PathAttribute.UpdateGroup(30562)] = 57;
            colorHandle[PathAttribute.UpdateGroup(30565)] = 58;
            colorHandle[PathAttribute.UpdateGroup(30568)] = 59;
            colorHandle[PathAttribute.UpdateGroup(30591)] = 60;
            colorHandle[PathAttribute.UpdateGroup(30610)] = 61;
            colorHandle[PathAttribute.UpdateGroup(30635)] = 62;
            colorHandle[PathAttribute.UpdateGroup(30658)] = 63;
            colorHandle[PathAttribute.UpdateGroup(31376)] = 64;
            colorHandle[PathAttribute.UpdateGroup(30698)] = 65;
            colorHandle[PathAttribute.UpdateGroup(30701)] = 66;
            colorHandle[PathAttribute.UpdateGroup(30704)] = 67;
            // This argument is far below its neighbours but still gets the next value in sequence,
            // 68. Only the position of the line decides it.
            colorHandle[PathAttribute.UpdateGroup(28812)] = 68;
            colorHandle[PathAttribute.UpdateGroup(30707)] = 69;
            colorHandle[PathAttribute.UpdateGroup(30710)] = 70;
            colorHandle[PathAttribute.UpdateGroup(29210)] = 71;
            colorHandle[PathAttribute.UpdateGroup(30713)] = 72;
            colorHandle[PathAttribute.UpdateGroup(30716)] = 73;
            colorHandle[PathAttribute.UpdateGroup(30719)] = 74;
            colorHandle[PathAttribute.UpdateGroup(30722)] = 75;
            colorHandle[PathAttribute.UpdateGroup(30725)] = 76;
            colorHandle[PathAttribute.UpdateGroup(30728)] = 77;
            colorHandle[PathAttribute.UpdateGroup(30731)] = 78;
            colorHandle[PathAttribute.UpdateGroup(30734)] = 79;
            colorHandle[PathAttribute.UpdateGroup(30737)] = 80;
            colorHandle[PathAttribute.UpdateGroup(30740)] = 81;
            colorHandle[PathAttribute.UpdateGroup(30743)] = 82;
            colorHandle[PathAttribute.UpdateGroup(30746)] = 83;
            colorHandle[PathAttribute.UpdateGroup(30749)] = 84;
            colorHandle[PathAttribute.UpdateGroup(30752)] = 85;
            colorHandle[PathAttribute.UpdateGroup(30755)] = 86;
            colorHandle[PathAttribute.UpdateGroup(30758)] = 87;
            colorHandle[PathAttribute.UpdateGroup(30761)] = 88;
            colorHandle[PathAttribute.UpdateGroup(30764)] = 89;
            colorHandle[PathAttribute.UpdateGroup(30767)] = 90;
            colorHandle[PathAttribute.UpdateGroup(30770)] = 91;
            colorHandle[PathAttribute.UpdateGroup(30789)] = 92;
            colorHandle[PathAttribute.UpdateGroup(30796)] = 93;
            colorHandle[PathAttribute.UpdateGroup(30817)] = 94;
            // First of seven assignments that use argument 31188, with the values 95, 97, 109,
            // 111, 112, 117 and 125. Each one overwrites the last whenever the calls return equal
            // strings.
            colorHandle[PathAttribute.UpdateGroup(31188)] = 95;
            colorHandle[PathAttribute.UpdateGroup(37162)] = 96;
            // Second assignment for 31188. If the string matches the one from two lines above, the
            // value 95 becomes 97 and the dictionary count does not grow.
            colorHandle[PathAttribute.UpdateGroup(31188)] = 97;
            colorHandle[PathAttribute.UpdateGroup(31201)] = 98;
            colorHandle[PathAttribute.UpdateGroup(30909)] = 99;
            colorHandle[PathAttribute.UpdateGroup(31230)] = 100;
            colorHandle[PathAttribute.UpdateGroup(31311)] = 101;
            colorHandle[PathAttribute.UpdateGroup(31108)] = 102;
            colorHandle[PathAttribute.UpdateGroup(31121)] = 103;
            colorHandle[PathAttribute.UpdateGroup(31398)] = 104;
            colorHandle[PathAttribute.UpdateGroup(31328)] = 105;
            colorHandle[PathAttribute.UpdateGroup(32422)] = 106;
            colorHandle[PathAttribute.UpdateGroup(31029)] = 107;
            colorHandle[PathAttribute.UpdateGroup(31630)] = 108;
            colorHandle[PathAttribute.UpdateGroup(31188)] = 109;
            colorHandle[PathAttribute.UpdateGroup(32535)] = 110;
            // These two consecutive assignments reuse 31188, with the values 111 and then 112.
            // Under equal strings only 112 survives them.
            colorHandle[PathAttribute.UpdateGroup(31188)] = 111;
            colorHandle[PathAttribute.UpdateGroup(31188)] = 112;
            colorHandle[PathAttribute.UpdateGroup(30679)] = 113;
            colorHandle[PathAttribute.UpdateGroup(30178)] = 114;
            colorHandle[PathAttribute.UpdateGroup(30977)] = 115;
            colorHandle[PathAttribute.UpdateGroup(31255)] = 116;
            colorHandle[PathAttribute.UpdateGroup(31188)] = 117;
            colorHandle[PathAttribute.UpdateGroup(31095)] = 118;
            colorHandle[PathAttribute.UpdateGroup(31563)] = 119;
            colorHandle[PathAttribute.UpdateGroup(31419)] = 120;
            colorHandle[PathAttribute.UpdateGroup(31783)] = 121;
            colorHandle[PathAttribute.UpdateGroup(32887)] = 122;
            colorHandle[PathAttribute.UpdateGroup(31056)] = 123;
            colorHandle[PathAttribute.UpdateGroup(31708)] = 124;
            // Last assignment for 31188. Tracing 95, then 97, 109, 111, 112 and 117, and finally
            // this line, the entry ends at 125 when every call returns the same string. Under that
            // assumption the values 95, 97, 109, 111, 112 and 117 are left with no key in the
            // finished map.
            colorHandle[PathAttribute.UpdateGroup(31188)] = 125;
            colorHandle[PathAttribute.UpdateGroup(33000)] = 126;
            colorHandle[PathAttribute.UpdateGroup(32516)] = 127;
            colorHandle[PathAttribute.UpdateGroup(30838)] = 128;
            colorHandle[PathAttribute.UpdateGroup(30859)] = 129;
            colorHandle[PathAttribute.UpdateGroup(30868)] = 130;
            colorHandle[PathAttribute.UpdateGroup(30937)] = 131;
            colorHandle[PathAttribute.UpdateGroup(30902)] = 132;
            colorHandle[PathAttribute.UpdateGroup(31888)] = 133;
            colorHandle[PathAttribute.UpdateGroup(30922)] = 134;
            colorHandle[PathAttribute.UpdateGroup(31473)] = 135;
            colorHandle[PathAttribute.UpdateGroup(32064)] = 136;
            colorHandle[PathAttribute.UpdateGroup(31581)] = 137;
            colorHandle[PathAttribute.UpdateGroup(31002)] = 138;
            colorHandle[PathAttribute.UpdateGroup(31757)] = 139;
            // Second use of 30276. Under equal strings the earlier value 13 is replaced by 140, so
            // no key maps to 13. Counting the six extra uses of 31188 and this one, the 223
            // assignments leave at most 216 keys, and fewer if different arguments ever return the
            // same string.
            colorHandle[PathAttribute.UpdateGroup(30276)] = 140;
            colorHandle[PathAttribute.UpdateGroup(31981)] = 141;
            colorHandle[PathAttribute.UpdateGroup(31430)] = 142;
            colorHandle[PathAttribute.UpdateGroup(31907)] = 143;
            colorHandle[PathAttribute.UpdateGroup(31824)] = 144;
            colorHandle[PathAttribute.UpdateGroup(31958)] = 145;
            colorHandle[PathAttribute.UpdateGroup(32037)] = 146;
            colorHandle[PathAttribute.UpdateGroup(31387)] = 147;
            colorHandle[PathAttribute.UpdateGroup(31778)] = 148;
            colorHandle[PathAttribute.UpdateGroup(31169)] = 149;
            colorHandle[PathAttribute.UpdateGroup(31140)] = 150;
            colorHandle[PathAttribute.UpdateGroup(31499)] = 151;
            colorHandle[PathAttribute.UpdateGroup(31734)] = 152;
            colorHandle[PathAttribute.UpdateGroup(31635)] = 153;
            colorHandle[PathAttribute.UpdateGroup(31282)] = 154;
            colorHandle[PathAttribute.UpdateGroup(31854)] = 155;
            colorHandle[PathAttribute.UpdateGroup(31809)] = 156;
            colorHandle[PathAttribute.UpdateGroup(31931)] = 157;
            colorHandle[PathAttribute.UpdateGroup(31351)] = 158;
            // None of the remaining arguments repeats an earlier one or each other. Each
            // assignment from here to the end adds a new key, unless UpdateGroup returns the same
            // string for two different arguments.
            colorHandle[PathAttribute.UpdateGroup(32138)] = 159;
            colorHandle[PathAttribute.UpdateGroup(32083)] = 160;
            colorHandle[PathAttribute.UpdateGroup(32096)] = 161;
            colorHandle[PathAttribute.UpdateGroup(32162)] = 162;
            colorHandle[PathAttribute.UpdateGroup(32119)] = 163;
            colorHandle[PathAttribute.UpdateGroup(32151)] = 164;
            colorHandle[PathAttribute.UpdateGroup(31576)] = 165;
            colorHandle[PathAttribute.UpdateGroup(32175)] = 166;
            colorHandle[PathAttribute.UpdateGroup(32247)] = 167;
            colorHandle[PathAttribute.UpdateGroup(32192)] = 168;
            colorHandle[PathAttribute.UpdateGroup(32205)] = 169;
            colorHandle[PathAttribute.UpdateGroup(32228)] = 170;
            colorHandle[PathAttribute.UpdateGroup(32315)] = 171;
            colorHandle[PathAttribute.UpdateGroup(32260)] = 172;
            colorHandle[PathAttribute.UpdateGroup(32273)] = 173;
            colorHandle[PathAttribute.UpdateGroup(32296)] = 174;
            colorHandle[PathAttribute.UpdateGroup(31802)] = 175;
            colorHandle[PathAttribute.UpdateGroup(32328)] = 176;
            colorHandle[PathAttribute.UpdateGroup(32396)] = 177;
            colorHandle[PathAttribute.UpdateGroup(32341)] = 178;
            colorHandle[PathAttribute.UpdateGroup(32354)] = 179;
            colorHandle[PathAttribute.UpdateGroup(32409)] = 180;
            colorHandle[PathAttribute.UpdateGroup(32377)] = 181;
            colorHandle[PathAttribute.UpdateGroup(32020)] = 182;
            colorHandle[PathAttribute.UpdateGroup(31617)] = 183;
            colorHandle[PathAttribute.UpdateGroup(32490)] = 184;
            colorHandle[PathAttribute.UpdateGroup(32435)] = 185;
            colorHandle[PathAttribute.UpdateGroup(32448)] = 186;
            colorHandle[PathAttribute.UpdateGroup(32471)] = 187;
            colorHandle[PathAttribute.UpdateGroup(32503)] = 188;
            colorHandle[PathAttribute.UpdateGroup(31843)] = 189;
            colorHandle[PathAttribute.UpdateGroup(31713)] = 190;
            colorHandle[PathAttribute.UpdateGroup(32603)] = 191;
            colorHandle[PathAttribute.UpdateGroup(32548)] = 192;
            colorHandle[PathAttribute.UpdateGroup(32561)] = 193;
            colorHandle[PathAttribute.UpdateGroup(32627)] = 194;
            colorHandle[PathAttribute.UpdateGroup(32584)] = 195;
            colorHandle[PathAttribute.UpdateGroup(32616)] = 196;
            colorHandle[PathAttribute.UpdateGroup(31660)] = 197;
            colorHandle[PathAttribute.UpdateGroup(32640)] = 198;
            colorHandle[PathAttribute.UpdateGroup(32712)] = 199;
            colorHandle[PathAttribute.UpdateGroup(32657)] = 200;
            colorHandle[PathAttribute.UpdateGroup(32670)] = 201;
            colorHandle[PathAttribute.UpdateGroup(32693)] = 202;
            colorHandle[PathAttribute.UpdateGroup(32780)] = 203;
            colorHandle[PathAttribute.UpdateGroup(32725)] = 204;
            colorHandle[PathAttribute.UpdateGroup(32738)] = 205;
            colorHandle[PathAttribute.UpdateGroup(32761)] = 206;
            colorHandle[PathAttribute.UpdateGroup(32013)] = 207;
            colorHandle[PathAttribute.UpdateGroup(32793)] = 208;
            colorHandle[PathAttribute.UpdateGroup(32861)] = 209;
            colorHandle[PathAttribute.UpdateGroup(32806)] = 210;
            colorHandle[PathAttribute.UpdateGroup(32819)] = 211;
            colorHandle[PathAttribute.UpdateGroup(32874)] = 212;
            colorHandle[PathAttribute.UpdateGroup(32842)] = 213;
            colorHandle[PathAttribute.UpdateGroup(31875)] = 214;
            colorHandle[PathAttribute.UpdateGroup(31695)] = 215;
            colorHandle[PathAttribute.UpdateGroup(32955)] = 216;
            colorHandle[PathAttribute.UpdateGroup(32900)] = 217;
            colorHandle[PathAttribute.UpdateGroup(32913)] = 218;
            colorHandle[PathAttribute.UpdateGroup(32936)] = 219;
            colorHandle[PathAttribute.UpdateGroup(32968)] = 220;
            colorHandle[PathAttribute.UpdateGroup(31920)] = 221;
            // Final and highest value, 222. Once this line runs the method returns, and
            // colorHandle holds the complete map that any later reader will see.
            colorHandle[PathAttribute.UpdateGroup(32981)] = 222;
        }
    }
}
