/*
 * Builds two lookup tables from strings to small integers and stores each in a static field of
 * OutlineProvider: QuoteControl fills colorInstance and DisconnectConfig fills childPath. Each key
 * is the string that ProjectOptions.HideConnection returns for an integer argument, and each value
 * is that line's position in the sequence, running from 0 to 222. The two methods pass the same
 * arguments in the same order, so they produce tables with matching contents as long as
 * HideConnection returns equal strings for equal arguments. They are still two separate dictionary
 * objects. Neither method reads the other's field, so they can run in either order, and running
 * one again rebuilds only its own table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal partial class OutlineProvider : DiskFactory
    {
        /// <summary>
        /// Rebuilds colorInstance from scratch and has no return value; callers see the result only
        /// through the static field. It runs 223 indexer writes with values 0 through 222 in order.
        /// Some arguments repeat, so the finished dictionary holds fewer than 223 entries when
        /// HideConnection is deterministic. Calling it again discards the previous table and builds
        /// an equal one rather than adding to it.
        /// </summary>
        private static void QuoteControl()
        {
            // The new dictionary goes into the field before any key is added. If HideConnection
            // throws partway through, or returns null (which makes the indexer setter throw
            // ArgumentNullException), the field keeps a partly filled table. Code that fetched the
            // old instance before this call keeps that old instance. The parameterless constructor
            // uses the default string comparer, which is ordinal and case-sensitive, so a lookup
            // must match the returned string exactly.
            colorInstance = new Dictionary<string, int>();
            // Writing through the indexer adds a new key or replaces the value of an existing one;
            // it never throws on a repeat the way Add would. Because values go up by one per line,
            // each value is the line's position in the list, counted from zero. The string
            // returned for 30069 therefore maps to 0, unless a later line produces an equal string
            // and replaces it.
            colorInstance[ProjectOptions.HideConnection(30069)] = 0;
            colorInstance[ProjectOptions.HideConnection(30080)] = 1;
            colorInstance[ProjectOptions.HideConnection(30093)] = 2;
            colorInstance[ProjectOptions.HideConnection(30110)] = 3;
            colorInstance[ProjectOptions.HideConnection(30131)] = 4;
            colorInstance[ProjectOptions.HideConnection(30144)] = 5;
            colorInstance[ProjectOptions.HideConnection(30159)] = 6;
            // The value comes only from the line's position, not from the size of the argument.
            // Argument 30954 sits between 30159 and 30199, but it still gets 7, one more than the
            // previous line. Moving or inserting a line shifts the value of every line after it.
            colorInstance[ProjectOptions.HideConnection(30954)] = 7;
            colorInstance[ProjectOptions.HideConnection(30199)] = 8;
            colorInstance[ProjectOptions.HideConnection(30218)] = 9;
            colorInstance[ProjectOptions.HideConnection(30239)] = 10;
            colorInstance[ProjectOptions.HideConnection(30256)] = 11;
            colorInstance[ProjectOptions.HideConnection(30265)] = 12;
            colorInstance[ProjectOptions.HideConnection(30276)] = 13;
            // Argument 30276 appears here with value 13 and again later with value 140. If
            // HideConnection gives the same string both times, the later write replaces this one.
            // The key then ends at 140 and no key keeps 13.
            colorInstance[ProjectOptions.HideConnection(30289)] = 14;
            colorInstance[ProjectOptions.HideConnection(30302)] = 15;
            colorInstance[ProjectOptions.HideConnection(30313)] = 16;
            colorInstance[ProjectOptions.HideConnection(30322)] = 17;
            colorInstance[ProjectOptions.HideConnection(30329)] = 18;
            colorInstance[ProjectOptions.HideConnection(30336)] = 19;
            colorInstance[ProjectOptions.HideConnection(30347)] = 20;
            colorInstance[ProjectOptions.HideConnection(30356)] = 21;
            colorInstance[ProjectOptions.HideConnection(30365)] = 22;
            colorInstance[ProjectOptions.HideConnection(30372)] = 23;
            colorInstance[ProjectOptions.HideConnection(30383)] = 24;
            colorInstance[ProjectOptions.HideConnection(30394)] = 25;
            colorInstance[ProjectOptions.HideConnection(30403)] = 26;
            colorInstance[ProjectOptions.HideConnection(30414)] = 27;
            colorInstance[ProjectOptions.HideConnection(30433)] = 28;
            colorInstance[ProjectOptions.HideConnection(30442)] = 29;
            colorInstance[ProjectOptions.HideConnection(30453)] = 30;
            colorInstance[ProjectOptions.HideConnection(30468)] = 31;
            colorInstance[ProjectOptions.HideConnection(30485)] = 32;
            // In this stretch the arguments rise by 3 on each line (30490, 30493, 30496, ...)
            // while the values still rise by 1. This shows again that the stored number is a
            // position count and is not computed from the argument.
            colorInstance[ProjectOptions.HideConnection(30490)] = 33;
            colorInstance[ProjectOptions.HideConnection(30493)] = 34;
            colorInstance[ProjectOptions.HideConnection(30496)] = 35;
            colorInstance[ProjectOptions.HideConnection(30499)] = 36;
            colorInstance[ProjectOptions.HideConnection(30502)] = 37;
            colorInstance[ProjectOptions.HideConnection(30505)] = 38;
            colorInstance[ProjectOptions.HideConnection(30508)] = 39;
            colorInstance[ProjectOptions.HideConnection(30511)] = 40;
            colorInstance[ProjectOptions.HideConnection(30514)] = 41;
            colorInstance[ProjectOptions.HideConnection(30517)] = 42;
            colorInstance[ProjectOptions.HideConnection(30520)] = 43;
            colorInstance[ProjectOptions.HideConnection(30523)] = 44;
            colorInstance[ProjectOptions.HideConnection(30526)] = 45;
            colorInstance[ProjectOptions.HideConnection(30529)] = 46;
            colorInstance[ProjectOptions.HideConnection(30532)] = 47;
            colorInstance[ProjectOptions.HideConnection(30535)] = 48;
            colorInstance[ProjectOptions.HideConnection(30538)] = 49;
            colorInstance[ProjectOptions.HideConnection(30541)] = 50;
            colorInstance[ProjectOptions.HideConnection(30544)] = 51;
            colorInstance[ProjectOptions.HideConnection(30547)] = 52;
            colorInstance[ProjectOptions.HideConnection(30550)] = 53;
            colorInstance[ProjectOptions.HideConnection(30553)] = 54;
            colorInstance[ProjectOptions.HideConnection(30556)] = 55;
            colorInstance[ProjectOptions.HideConnection(30559)] = 56;
            colorInstance[ProjectOptions.HideConnection(30562)] = 57;
            colorInstance[ProjectOptions.HideConnection(30565)] = 58;
            colorInstance[ProjectOptions.HideConnection(30568)] = 59;
            colorInstance[ProjectOptions.HideConnection(30591)] = 60;
            colorInstance[ProjectOptions.HideConnection(30610)] = 61;
            colorInstance[ProjectOptions.HideConnection(30635)] = 62;
            colorInstance[ProjectOptions.HideConnection(30658)] = 63;
            colorInstance[ProjectOptions.HideConnection(31376)] = 64;
            colorInstance[ProjectOptions.HideConnection(30698)] = 65;
            colorInstance[ProjectOptions.HideConnection(30701)] = 66;
            colorInstance[ProjectOptions.HideConnection(30704)] = 67;
            // Argument 28812 is far below its neighbours, yet it takes value 68 purely from its
            // place in the order. The same is true of 29210 three lines further on, which gets 71.
            colorInstance[ProjectOptions.HideConnection(28812)] = 68;
            colorInstance[ProjectOptions.HideConnection(30707)] = 69;
            colorInstance[ProjectOptions.HideConnection(30710)] = 70;
            colorInstance[ProjectOptions.HideConnection(29210)] = 71;
            colorInstance[ProjectOptions.HideConnection(30713)] = 72;
            colorInstance[ProjectOptions.HideConnection(30716)] = 73;
            colorInstance[ProjectOptions.HideConnection(30719)] = 74;
            colorInstance[ProjectOptions.HideConnection(30722)] = 75;
            colorInstance[ProjectOptions.HideConnection(30725)] = 76;
            colorInstance[ProjectOptions.HideConnection(30728)] = 77;
            colorInstance[ProjectOptions.HideConnection(30731)] = 78;
            colorInstance[ProjectOptions.HideConnection(30734)] = 79;
            colorInstance[ProjectOptions.HideConnection(30737)] = 80;
            colorInstance[ProjectOptions.HideConnection(30740)] = 81;
            colorInstance[ProjectOptions.HideConnection(30743)] = 82;
            colorInstance[ProjectOptions.HideConnection(30746)] = 83;
            colorInstance[ProjectOptions.HideConnection(30749)] = 84;
            colorInstance[ProjectOptions.HideConnection(30752)] = 85;
            colorInstance[ProjectOptions.HideConnection(30755)] = 86;
            colorInstance[ProjectOptions.HideConnection(30758)] = 87;
            colorInstance[ProjectOptions.HideConnection(30761)] = 88;
            colorInstance[ProjectOptions.HideConnection(30764)] = 89;
            colorInstance[ProjectOptions.HideConnection(30767)] = 90;
            colorInstance[ProjectOptions.HideConnection(30770)] = 91;
            colorInstance[ProjectOptions.HideConnection(30789)] = 92;
            colorInstance[ProjectOptions.HideConnection(30796)] = 93;
            colorInstance[ProjectOptions.HideConnection(30817)] = 94;
            // This is the first of seven writes that pass 31188, carrying values 95, 97, 109, 111,
            // 112, 117 and 125. With a deterministic HideConnection they all target one key, so
            // each write replaces the one before and only the last survives.
            colorInstance[ProjectOptions.HideConnection(31188)] = 95;
            // Argument 37162 is the largest in the list and sits between two uses of 31188. It
            // gets 96 because of its position, the same as any other line.
            colorInstance[ProjectOptions.HideConnection(37162)] = 96;
            // Second write for 31188. It replaces the 95 stored two lines earlier with 97, so at
            // this point no key holds 95.
            colorInstance[ProjectOptions.HideConnection(31188)] = 97;
            colorInstance[ProjectOptions.HideConnection(31201)] = 98;
            colorInstance[ProjectOptions.HideConnection(30909)] = 99;
            colorInstance[ProjectOptions.HideConnection(31230)] = 100;
            colorInstance[ProjectOptions.HideConnection(31311)] = 101;
            colorInstance[ProjectOptions.HideConnection(31108)] = 102;
            colorInstance[ProjectOptions.HideConnection(31121)] = 103;
            colorInstance[ProjectOptions.HideConnection(31398)] = 104;
            colorInstance[ProjectOptions.HideConnection(31328)] = 105;
            colorInstance[ProjectOptions.HideConnection(32422)] = 106;
            colorInstance[ProjectOptions.HideConnection(31029)] = 107;
            colorInstance[ProjectOptions.HideConnection(31630)] = 108;
            // Third write for 31188. It moves that key from 97 to 109, so after this line no key
            // holds 97.
            colorInstance[ProjectOptions.HideConnection(31188)] = 109;
            colorInstance[ProjectOptions.HideConnection(32535)] = 110;
            // Fourth write for 31188. It replaces 109 with 111; the next line replaces this value
            // in turn.
            colorInstance[ProjectOptions.HideConnection(31188)] = 111;
            // Fifth write for 31188, stored straight after the fourth. The key goes from 111 to
            // 112 with nothing written in between.
            colorInstance[ProjectOptions.HideConnection(31188)] = 112;
            colorInstance[ProjectOptions.HideConnection(30679)] = 113;
            colorInstance[ProjectOptions.HideConnection(30178)] = 114;
            colorInstance[ProjectOptions.HideConnection(30977)] = 115;
            colorInstance[ProjectOptions.HideConnection(31255)] = 116;
            // Sixth write for 31188. The key now holds 117, and one more write for it follows
            // further down.
            colorInstance[ProjectOptions.HideConnection(31188)] = 117;
            colorInstance[ProjectOptions.HideConnection(31095)] = 118;
            colorInstance[ProjectOptions.HideConnection(31563)] = 119;
            colorInstance[ProjectOptions.HideConnection(31419)] = 120;
            colorInstance[ProjectOptions.HideConnection(31783)] = 121;
            colorInstance[ProjectOptions.HideConnection(32887)] = 122;
            colorInstance[ProjectOptions.HideConnection(31056)] = 123;
            colorInstance[ProjectOptions.HideConnection(31708)] = 124;
            // Last write for 31188, so this is the value a lookup of that key returns once the
            // method finishes: 125. Values 95, 97, 109, 111, 112 and 117 were overwritten on the
            // way and no key keeps them. Of the seven writes, only this one adds to the final
            // count.
            colorInstance[ProjectOptions.HideConnection(31188)] = 125;
            colorInstance[ProjectOptions.HideConnection(33000)] = 126;
            colorInstance[ProjectOptions.HideConnection(32516)] = 127;
            colorInstance[ProjectOptions.HideConnection(30838)] = 128;
            colorInstance[ProjectOptions.HideConnection(30859)] = 129;
            colorInstance[ProjectOptions.HideConnection(30868)] = 130;
            colorInstance[ProjectOptions.HideConnection(30937)] = 131;
            colorInstance[ProjectOptions.HideConnection(30902)] = 132;
            colorInstance[ProjectOptions.HideConnection(31888)] = 133;
            colorInstance[ProjectOptions.HideConnection(30922)] = 134;
            colorInstance[ProjectOptions.HideConnection(31473)] = 135;
            colorInstance[ProjectOptions.HideConnection(32064)] = 136;
            colorInstance[ProjectOptions.HideConnection(31581)] = 137;
            colorInstance[ProjectOptions.HideConnection(31002)] = 138;
            colorInstance[ProjectOptions.HideConnection(31757)] = 139;
            // Second write for 30276; the first used value 13. After this line the key maps to
            // 140. Together with the six extra 31188 writes, this is one more reason the table
            // ends with fewer entries than its 223 writes.
            colorInstance[ProjectOptions.HideConnection(30276)] = 140;
            colorInstance[ProjectOptions.HideConnection(31981)] = 141;
            colorInstance[ProjectOptions.HideConnection(31430)] = 142;
            colorInstance[ProjectOptions.HideConnection(31907)] = 143;
            colorInstance[ProjectOptions.HideConnection(31824)] = 144;
            colorInstance[ProjectOptions.HideConnection(31958)] = 145;
            colorInstance[ProjectOptions.HideConnection(32037)] = 146;
            colorInstance[ProjectOptions.HideConnection(31387)] = 147;
            colorInstance[ProjectOptions.HideConnection(31778)] = 148;
            colorInstance[ProjectOptions.HideConnection(31169)] = 149;
            colorInstance[ProjectOptions.HideConnection(31140)] = 150;
            colorInstance[ProjectOptions.HideConnection(31499)] = 151;
            colorInstance[ProjectOptions.HideConnection(31734)] = 152;
            colorInstance[ProjectOptions.HideConnection(31635)] = 153;
            colorInstance[ProjectOptions.HideConnection(31282)] = 154;
            colorInstance[ProjectOptions.HideConnection(31854)] = 155;
            colorInstance[ProjectOptions.HideConnection(31809)] = 156;
            colorInstance[ProjectOptions.HideConnection(31931)] = 157;
            colorInstance[ProjectOptions.HideConnection(31351)] = 158;
            colorInstance[ProjectOptions.HideConnection(32138)] = 159;
            colorInstance[ProjectOptions.HideConnection(32083)] = 160;
            colorInstance[ProjectOptions.HideConnection(32096)] = 161;
            colorInstance[ProjectOptions.HideConnection(32162)] = 162;
            colorInstance[ProjectOptions.HideConnection(32119)] = 163;
            colorInstance[ProjectOptions.HideConnection(32151)] = 164;
            colorInstance[ProjectOptions.HideConnection(31576)] = 165;
            colorInstance[ProjectOptions.HideConnection(32175)] = 166;
            colorInstance[ProjectOptions.HideConnection(32247)] = 167;
            colorInstance[ProjectOptions.HideConnection(32192)] = 168;
            colorInstance[ProjectOptions.HideConnection(32205)] = 169;
            colorInstance[ProjectOptions.HideConnection(32228)] = 170;
            colorInstance[ProjectOptions.HideConnection(32315)] = 171;
            colorInstance[ProjectOptions.HideConnection(32260)] = 172;
            colorInstance[ProjectOptions.HideConnection(32273)] = 173;
            colorInstance[ProjectOptions.HideConnection(32296)] = 174;
            colorInstance[ProjectOptions.HideConnection(31802)] = 175;
            colorInstance[ProjectOptions.HideConnection(32328)] = 176;
            colorInstance[ProjectOptions.HideConnection(32396)] = 177;
            colorInstance[ProjectOptions.HideConnection(32341)] = 178;
            colorInstance[ProjectOptions.HideConnection(32354)] = 179;
            colorInstance[ProjectOptions.HideConnection(32409)] = 180;
            colorInstance[ProjectOptions.HideConnection(32377)] = 181;
            colorInstance[ProjectOptions.HideConnection(32020)] = 182;
            colorInstance[ProjectOptions.HideConnection(31617)] = 183;
            colorInstance[ProjectOptions.HideConnection(32490)] = 184;
            colorInstance[ProjectOptions.HideConnection(32435)] = 185;
            colorInstance[ProjectOptions.HideConnection(32448)] = 186;
            colorInstance[ProjectOptions.HideConnection(32471)] = 187;
            colorInstance[ProjectOptions.HideConnection(32503)] = 188;
            colorInstance[ProjectOptions.HideConnection(31843)] = 189;
            colorInstance[ProjectOptions.HideConnection(31713)] = 190;
            colorInstance[ProjectOptions.HideConnection(32603)] = 191;
            colorInstance[ProjectOptions.HideConnection(32548)] = 192;
            colorInstance[ProjectOptions.HideConnection(32561)] = 193;
            colorInstance[ProjectOptions.HideConnection(32627)] = 194;
            colorInstance[ProjectOptions.HideConnection(32584)] = 195;
            colorInstance[ProjectOptions.HideConnection(32616)] = 196;
            colorInstance[ProjectOptions.HideConnection(31660)] = 197;
            colorInstance[ProjectOptions.HideConnection(32640)] = 198;
            colorInstance[ProjectOptions.HideConnection(32712)] = 199;
            colorInstance[ProjectOptions.HideConnection(32657)] = 200;
            colorInstance[ProjectOptions.HideConnection(32670)] = 201;
            colorInstance[ProjectOptions.HideConnection(32693)] = 202;
            colorInstance[ProjectOptions.HideConnection(32780)] = 203;
            colorInstance[ProjectOptions.HideConnection(32725)] = 204;
            colorInstance[ProjectOptions.HideConnection(32738)] = 205;
            colorInstance[ProjectOptions.HideConnection(32761)] = 206;
            colorInstance[ProjectOptions.HideConnection(32013)] = 207;
            colorInstance[ProjectOptions.HideConnection(32793)] = 208;
            colorInstance[ProjectOptions.HideConnection(32861)] = 209;
            colorInstance[ProjectOptions.HideConnection(32806)] = 210;
            colorInstance[ProjectOptions.HideConnection(32819)] = 211;
            colorInstance[ProjectOptions.HideConnection(32874)] = 212;
            colorInstance[ProjectOptions.HideConnection(32842)] = 213;
            colorInstance[ProjectOptions.HideConnection(31875)] = 214;
            colorInstance[ProjectOptions.HideConnection(31695)] = 215;
            colorInstance[ProjectOptions.HideConnection(32955)] = 216;
            colorInstance[ProjectOptions.HideConnection(32900)] = 217;
            colorInstance[ProjectOptions.HideConnection(32913)] = 218;
            colorInstance[ProjectOptions.HideConnection(32936)] = 219;
            colorInstance[ProjectOptions.HideConnection(32968)] = 220;
            colorInstance[ProjectOptions.HideConnection(31920)] = 221;
            // Last write, with value 222, the highest value used. That makes 223 writes in all,
            // with values 0 through 222. Values 13, 95, 97, 109, 111, 112 and 117 are not among
            // the finished values when HideConnection is deterministic.
            colorInstance[ProjectOptions.HideConnection(32981)] = 222;
        }

        /// <summary>
        /// Fills childPath the same way QuoteControl fills colorInstance, using the same arguments
        /// in the same order. The same repeats therefore apply: 31188 ends at 125 and 30276 ends at
        /// 140. Because it builds its own dictionary, adding to or changing childPath later does
        /// not affect colorInstance, and the reverse is also true.
        /// </summary>
        private static void DisconnectConfig()
        {
            // As in QuoteControl, the new instance goes into the field before it is filled. An
            // exception from HideConnection or a null key therefore leaves childPath partly built,
            // and holders of the previous instance keep it. Lookups use the ordinal,
            // case-sensitive default comparer.
            childPath = new Dictionary<string, int>();
            // The first key again gets 0. Each following line adds one, so a value here means the
            // same position in the list as the same value in colorInstance.
            childPath[ProjectOptions.HideConnection(30069)] = 0;
            childPath[ProjectOptions.HideConnection(30080)] = 1;
            childPath[ProjectOptions.HideConnection(30093)] = 2;
            childPath[ProjectOptions.HideConnection(30110)] = 3;
            childPath[ProjectOptions.HideConnection(30131)] = 4;
            childPath[ProjectOptions.HideConnection(30144)] = 5;
            childPath[ProjectOptions.HideConnection(30159)] = 6;
            childPath[ProjectOptions.HideConnection(30954)] = 7;
            childPath[ProjectOptions.HideConnection(30199)] = 8;
            childPath[ProjectOptions.HideConnection(30218)] = 9;
            childPath[ProjectOptions.HideConnection(30239)] = 10;
            childPath[ProjectOptions.HideConnection(30256)] = 11;
            childPath[ProjectOptions.HideConnection(30265)] = 12;
            // First use of 30276, with value 13. It is overwritten by the write for value 140
            // further down, so this key ends at 140 here as it does in colorInstance.
            childPath[ProjectOptions.HideConnection(30276)] = 13;
            childPath[ProjectOptions.HideConnection(30289)] = 14;
            childPath[ProjectOptions.HideConnection(30302)] = 15;
            childPath[ProjectOptions.HideConnection(30313)] = 16;
            childPath[ProjectOptions.HideConnection(30322)] = 17;
            childPath[ProjectOptions.HideConnection(30329)] = 18;
            childPath[ProjectOptions.HideConnection(30336)] = 19;
            childPath[ProjectOptions.HideConnection(30347)] = 20;
            childPath[ProjectOptions.HideConnection(30356)] = 21;
            childPath[ProjectOptions.HideConnection(30365)] = 22;
            childPath[ProjectOptions.HideConnection(30372)] = 23;
            childPath[ProjectOptions.HideConnection(30383)] = 24;
            childPath[ProjectOptions.HideConnection(30394)] = 25;
            childPath[ProjectOptions.HideConnection(30403)] = 26;
            childPath[ProjectOptions.HideConnection(30414)] = 27;
            childPath[ProjectOptions.HideConnection(30433)] = 28;
            childPath[ProjectOptions.HideConnection(30442)] = 29;
            childPath[ProjectOptions.HideConnection(30453)] = 30;
            childPath[ProjectOptions.HideConnection(30468)] = 31;
            childPath[ProjectOptions.HideConnection(30485)] = 32;
            childPath[ProjectOptions.HideConnection(30490)] = 33;
            childPath[ProjectOptions.HideConnection(30493)] = 34;
            childPath[ProjectOptions.HideConnection(30496)] = 35;
            childPath[ProjectOptions.HideConnection(30499)] = 36;
            childPath[ProjectOptions.HideConnection(30502)] = 37;
            childPath[ProjectOptions.HideConnection(30505)] = 38;
            childPath[ProjectOptions.HideConnection(30508)] = 39;
            childPath[ProjectOptions.HideConnection(30511)] = 40;
            childPath[ProjectOptions.HideConnection(30514)] = 41;
            childPath[ProjectOptions.HideConnection(30517)] = 42;
            childPath[ProjectOptions.HideConnection(30520)] = 43;
            childPath[ProjectOptions.HideConnection(30523)] = 44;
            childPath[ProjectOptions.HideConnection(30526)] = 45;
            childPath[ProjectOptions.HideConnection(30529)] = 46;
            childPath[ProjectOptions.HideConnection(30532)] = 47;
            childPath[ProjectOptions.HideConnection(30535)] = 48;
            childPath[ProjectOptions.HideConnection(30538)] = 49;
            childPath[ProjectOptions.HideConnection(30541)] = 50;
            childPath[ProjectOptions.HideConnection(30544)] = 51;
            childPath[ProjectOptions.HideConnection(30547)] = 52;
            childPath[ProjectOptions.HideConnection(30550)] = 53;
            childPath[ProjectOptions.HideConnection(30553)] = 54;
            childPath[ProjectOptions.HideConnection(30556)] = 55;
            childPath[ProjectOptions.HideConnection(30559)] = 56;
            childPath[ProjectOptions.HideConnection(30562)] = 57;
            childPath[ProjectOptions.HideConnection(30565)] = 58;
            childPath[ProjectOptions.HideConnection(30568)] = 59;
            childPath[ProjectOptions.HideConnection(30591)] = 60;
            childPath[ProjectOptions.HideConnection(30610)] = 61;
            childPath[ProjectOptions.HideConnection(30635)] = 62;
            childPath[ProjectOptions.HideConnection(30658)] = 63;
            childPath[ProjectOptions.HideConnection(31376)] = 64;
            childPath[ProjectOptions.HideConnection(30698)] = 65;
            childPath[ProjectOptions.HideConnection(30701)] = 66;
            childPath[ProjectOptions.HideConnection(30704)] = 67;
            // Argument 28812 lands on 68 here too. The value comes from position alone, so keeping
            // the two methods in the same order keeps their results equal.
            childPath[ProjectOptions.HideConnection(28812)] = 68;
            childPath[ProjectOptions.HideConnection(30707)] = 69;
            childPath[ProjectOptions.HideConnection(30710)] = 70;
            childPath[ProjectOptions.HideConnection(29210)] = 71;
            childPath[ProjectOptions.HideConnection(30713)] = 72;
            childPath[ProjectOptions.HideConnection(30716)] = 73;
            childPath[ProjectOptions.HideConnection(30719)] = 74;
            childPath[ProjectOptions.HideConnection(30722)] = 75;
            childPath[ProjectOptions.HideConnection(30725)] = 76;
            childPath[ProjectOptions.HideConnection(30728)] = 77;
            childPath[ProjectOptions.HideConnection(30731)] = 78;
            childPath[ProjectOptions.HideConnection(30734)] = 79;
            childPath[ProjectOptions.HideConnection(30737)] = 80;
            childPath[ProjectOptions.HideConnection(30740)] = 81;
            childPath[ProjectOptions.HideConnection(30743)] = 82;
            childPath[ProjectOptions.HideConnection(30746)] = 83;
            childPath[ProjectOptions.HideConnection(30749)] = 84;
            childPath[ProjectOptions.HideConnection(30752)] = 85;
            childPath[ProjectOptions.HideConnection(30755)] = 86;
            childPath[ProjectOptions.HideConnection(30758)] = 87;
            childPath[ProjectOptions.HideConnection(30761)] = 88;
            childPath[ProjectOptions.HideConnection(30764)] = 89;
            childPath[ProjectOptions.HideConnection(30767)] = 90;
            childPath[ProjectOptions.HideConnection(30770)] = 91;
            childPath[ProjectOptions.HideConnection(30789)] = 92;
            childPath[ProjectOptions.HideConnection(30796)] = 93;
            childPath[ProjectOptions.HideConnection(30817)] = 94;
            // First of the seven writes that pass 31188, matching the same run in colorInstance.
            // Each later one replaces the value before it until the last write stores 125.
            childPath[ProjectOptions.HideConnection(31188)] = 95;
            childPath[ProjectOptions.HideConnection(37162)] = 96;
            // Replaces 95 with 97 for the 31188 key, just as the matching line in colorInstance
            // does.
            childPath[ProjectOptions.HideConnection(31188)] = 97;
            childPath[ProjectOptions.HideConnection(31201)] = 98;
            childPath[ProjectOptions.HideConnection(30909)] = 99;
            childPath[ProjectOptions.HideConnection(31230)] = 100;
            childPath[ProjectOptions.HideConnection(31311)] = 101;
            childPath[ProjectOptions.HideConnection(31108)] = 102;
            childPath[ProjectOptions.HideConnection(31121)] = 103;
            childPath[ProjectOptions.HideConnection(31398)] = 104;
            childPath[ProjectOptions.HideConnection(31328)] = 105;
            childPath[ProjectOptions.HideConnection(32422)] = 106;
            childPath[ProjectOptions.HideConnection(31029)] = 107;
            childPath[ProjectOptions.HideConnection(31630)] = 108;
            // Third write for 31188; the key moves from 97 to 109.
            childPath[ProjectOptions.HideConnection(31188)] = 109;
            childPath[ProjectOptions.HideConnection(32535)] = 110;
            childPath[ProjectOptions.HideConnection(31188)] = 111;
            // Fifth write for 31188, right after the fourth, leaving 112 until the next repeat.
            childPath[ProjectOptions.HideConnection(31188)] = 112;
            childPath[ProjectOptions.HideConnection(30679)] = 113;
            childPath[ProjectOptions.HideConnection(30178)] = 114;
            childPath[ProjectOptions.HideConnection(30977)] = 115;
            childPath[ProjectOptions.HideConnection(31255)] = 116;
            childPath[ProjectOptions.HideConnection(31188)] = 117;
            childPath[ProjectOptions.HideConnection(31095)] = 118;
            childPath[ProjectOptions.HideConnection(31563)] = 119;
            childPath[ProjectOptions.HideConnection(31419)] = 120;
            childPath[ProjectOptions.HideConnection(31783)] = 121;
            childPath[ProjectOptions.HideConnection(32887)] = 122;
            childPath[ProjectOptions.HideConnection(31056)] = 123;
            childPath[ProjectOptions.HideConnection(31708)] = 124;
            // Final write for 31188, so its stored value here is 125, matching colorInstance.
            // Changing the order of either method's lines alone would make the two tables differ.
            childPath[ProjectOptions.HideConnection(31188)] = 125;
            childPath[ProjectOptions.HideConnection(33000)] = 126;
            childPath[ProjectOptions.HideConnection(32516)] = 127;
            childPath[ProjectOptions.HideConnection(30838)] = 128;
            childPath[ProjectOptions.HideConnection(30859)] = 129;
            childPath[ProjectOptions.HideConnection(30868)] = 130;
            childPath[ProjectOptions.HideConnection(30937)] = 131;
            childPath[ProjectOptions.HideConnection(30902)] = 132;
            childPath[ProjectOptions.HideConnection(31888)] = 133;
            childPath[ProjectOptions.HideConnection(30922)] = 134;
            childPath[ProjectOptions.HideConnection(31473)] = 135;
            childPath[ProjectOptions.HideConnection(32064)] = 136;
            childPath[ProjectOptions.HideConnection(31581)] = 137;
            childPath[ProjectOptions.HideConnection(31002)] = 138;
            childPath[ProjectOptions.HideConnection(31757)] = 139;
            // Second write for 30276. It moves the key from 13 to 140, the same result as in
            // colorInstance.
            childPath[ProjectOptions.HideConnection(30276)] = 140;
            childPath[ProjectOptions.HideConnection(31981)] = 141;
            childPath[ProjectOptions.HideConnection(31430)] = 142;
            childPath[ProjectOptions.HideConnection(31907)] = 143;
            childPath[ProjectOptions.HideConnection(31824)] = 144;
            childPath[ProjectOptions.HideConnection(31958)] = 145;
            childPath[ProjectOptions.HideConnection(32037)] = 146;
            childPath[ProjectOptions.HideConnection(31387)] = 147;
            childPath[ProjectOptions.HideConnection(31778)] = 148;
            childPath[ProjectOptions.HideConnection(31169)] = 149;
            childPath[ProjectOptions.HideConnection(31140)] = 150;
            childPath[ProjectOptions.HideConnection(31499)] = 151;
            childPath[ProjectOptions.HideConnection(31734)] = 152;
            childPath[ProjectOptions.HideConnection(31635)] = 153;
            childPath[ProjectOptions.HideConnection(31282)] = 154;
            childPath[ProjectOptions.HideConnection(31854)] = 155;
            childPath[ProjectOptions.HideConnection(31809)] = 156;
            childPath[ProjectOptions.HideConnection(31931)] = 157;
            childPath[ProjectOptions.HideConnection(31351)] = 158;
            childPath[ProjectOptions.HideConnection(32138)] = 159;
            childPath[ProjectOptions.HideConnection(32083)] = 160;
            childPath[ProjectOptions.HideConnection(32096)] = 161;
            childPath[ProjectOptions.HideConnection(32162)] = 162;
            childPath[ProjectOptions.HideConnection(32119)] = 163;
            childPath[ProjectOptions.HideConnection(32151)] = 164;
            childPath[ProjectOptions.HideConnection(31576)] = 165;
            childPath[ProjectOptions.HideConnection(32175)] = 166;
            childPath[ProjectOptions.HideConnection(32247)] = 167;
            childPath[ProjectOptions.HideConnection(32192)] = 168;
            childPath[ProjectOptions.HideConnection(32205)] = 169;
            childPath[ProjectOptions.HideConnection(32228)] = 170;
            childPath[ProjectOptions.HideConnection(32315)] = 171;
            childPath[ProjectOptions.HideConnection(32260)] = 172;
            childPath[ProjectOptions.HideConnection(32273)] = 173;
            childPath[ProjectOptions.HideConnection(32296)] = 174;
            childPath[ProjectOptions.HideConnection(31802)] = 175;
            childPath[ProjectOptions.HideConnection(32328)] = 176;
            childPath[ProjectOptions.HideConnection(32396)] = 177;
            childPath[ProjectOptions.HideConnection(32341)] = 178;
            childPath[ProjectOptions.HideConnection(32354)] = 179;
            childPath[ProjectOptions.HideConnection(32409)] = 180;
            childPath[ProjectOptions.HideConnection(32377)] = 181;
            childPath[ProjectOptions.HideConnection(32020)] = 182;
            childPath[ProjectOptions.HideConnection(31617)] = 183;
            childPath[ProjectOptions.HideConnection(32490)] = 184;
            childPath[ProjectOptions.HideConnection(32435)] = 185;
            childPath[ProjectOptions.HideConnection(32448)] = 186;
            childPath[ProjectOptions.HideConnection(32471)] = 187;
            childPath[ProjectOptions.HideConnection(32503)] = 188;
            childPath[ProjectOptions.HideConnection(31843)] = 189;
            childPath[ProjectOptions.HideConnection(31713)] = 190;
            childPath[ProjectOptions.HideConnection(32603)] = 191;
            childPath[ProjectOptions.HideConnection(32548)] = 192;
            childPath[ProjectOptions.HideConnection(32561)] = 193;
            childPath[ProjectOptions.HideConnection(32627)] = 194;
            childPath[ProjectOptions.HideConnection(32584)] = 195;
            childPath[ProjectOptions.HideConnection(32616)] = 196;
            childPath[ProjectOptions.HideConnection(31660)] = 197;
            childPath[ProjectOptions.HideConnection(32640)] = 198;
            childPath[ProjectOptions.HideConnection(32712)] = 199;
            childPath[ProjectOptions.HideConnection(32657)] = 200;
            // Values keep rising by one regardless of the argument, here reaching 201 for argument
            // 32670. Inserting a line above this point would raise every later value by one.
            childPath[ProjectOptions.HideConnection(32670)] = 201;
            childPath[ProjectOptions.HideConnection(32693)] = 202;
            childPath[ProjectOptions.HideConnection(32780)] = 203;
            childPath[ProjectOptions.HideConnection(32725)] = 204;
            childPath[ProjectOptions.HideConnection(32738)] = 205;
            childPath[ProjectOptions.HideConnection(32761)] = 206;
            childPath[ProjectOptions.HideConnection(32013)] = 207;
            childPath[ProjectOptions.HideConnection(32793)] = 208;
            childPath[ProjectOptions.HideConnection(32861)] = 209;
            childPath[ProjectOptions.HideConnection(32806)] = 210;
            childPath[ProjectOptions.HideConnection(32819)] = 211;
            childPath[ProjectOptions.HideConnection(32874)] = 212;
            childPath[ProjectOptions.HideConnection(32842)] = 213;
            childPath[ProjectOptions.HideConnection(31875)] = 214;
            childPath[ProjectOptions.HideConnection(31695)] = 215;
            childPath[ProjectOptions.HideConnection(32955)] = 216;
            childPath[ProjectOptions.HideConnection(32900)] = 217;
            childPath[ProjectOptions.HideConnection(32913)] = 218;
            childPath[ProjectOptions.HideConnection(32936)] = 219;
            childPath[ProjectOptions.HideConnection(32968)] = 220;
            childPath[ProjectOptions.HideConnection(31920)] = 221;
            // Last write, value 222, the same final value as in QuoteControl. Both tables have 223
            // writes, and the same seven values (13, 95, 97, 109, 111, 112, 117) are left without
            // a key.
            childPath[ProjectOptions.HideConnection(32981)] = 222;
        }
    }
}
