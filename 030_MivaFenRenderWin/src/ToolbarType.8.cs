/*
 * Builds two static lookups from strings to small integers: messageList is filled by
 * UnregisterDockingPane and windowCache by CleanDirectory. Each entry's key comes from
 * Addin.NavigateActivity called with a fixed numeric argument, and its value is the entry's
 * position in the sequence. Both methods walk the same argument list in the same order, so the two
 * maps end with identical contents whenever NavigateActivity returns the same string for the same
 * argument. Each method replaces its field with a fresh Dictionary before filling it, so calling
 * either one again discards the earlier map instead of adding to it.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Win
{
    internal partial class ToolbarType : ProcessSet
    {
        /// <summary>
        /// Fills messageList with 223 string-to-index pairs, valued 0 through 222 in source order.
        /// It takes no input and returns nothing; its whole effect is the new dictionary stored in
        /// the static field. Every pair goes through the indexer, so a repeated string never throws
        /// but overwrites the earlier value. An exception from NavigateActivity, or a null string
        /// (which makes the Dictionary indexer throw ArgumentNullException), stops the fill partway
        /// and leaves messageList holding only the pairs added so far.
        /// </summary>
        private static void UnregisterDockingPane()
        {
            // The field is assigned before any entry is added, so until this method returns, code
            // reading messageList sees an empty or partly filled map. The default string comparer
            // is ordinal and case-sensitive, so lookups must match the returned strings exactly.
            messageList = new Dictionary<string, int>();
            // The value is the zero-based position in this sequence: the string for argument 30069
            // maps to 0 and the one for 30080 maps to 1. After the method completes,
            // messageList[Addin.NavigateActivity(30069)] therefore yields 0. Inserting a line in
            // the middle would shift every later value up by one.
            messageList[Addin.NavigateActivity(30069)] = 0;
            messageList[Addin.NavigateActivity(30080)] = 1;
            messageList[Addin.NavigateActivity(30093)] = 2;
            messageList[Addin.NavigateActivity(30110)] = 3;
            messageList[Addin.NavigateActivity(30131)] = 4;
            messageList[Addin.NavigateActivity(30144)] = 5;
            messageList[Addin.NavigateActivity(30159)] = 6;
            // Arguments do not track the value. Here 30954 sits between 30159 and 30199 yet takes
            // value 7, so neither the argument nor its size can be used to compute the value; only
            // the line's position decides it.
            messageList[Addin.NavigateActivity(30954)] = 7;
            messageList[Addin.NavigateActivity(30199)] = 8;
            messageList[Addin.NavigateActivity(30218)] = 9;
            messageList[Addin.NavigateActivity(30239)] = 10;
            messageList[Addin.NavigateActivity(30256)] = 11;
            messageList[Addin.NavigateActivity(30265)] = 12;
            messageList[Addin.NavigateActivity(30276)] = 13;
            messageList[Addin.NavigateActivity(30289)] = 14;
            messageList[Addin.NavigateActivity(30302)] = 15;
            messageList[Addin.NavigateActivity(30313)] = 16;
            messageList[Addin.NavigateActivity(30322)] = 17;
            messageList[Addin.NavigateActivity(30329)] = 18;
            messageList[Addin.NavigateActivity(30336)] = 19;
            messageList[Addin.NavigateActivity(30347)] = 20;
            messageList[Addin.NavigateActivity(30356)] = 21;
            messageList[Addin.NavigateActivity(30365)] = 22;
            messageList[Addin.NavigateActivity(30372)] = 23;
            messageList[Addin.NavigateActivity(30383)] = 24;
            messageList[Addin.NavigateActivity(30394)] = 25;
            messageList[Addin.NavigateActivity(30403)] = 26;
            messageList[Addin.NavigateActivity(30414)] = 27;
            messageList[Addin.NavigateActivity(30433)] = 28;
            messageList[Addin.NavigateActivity(30442)] = 29;
            messageList[Addin.NavigateActivity(30453)] = 30;
            messageList[Addin.NavigateActivity(30468)] = 31;
            messageList[Addin.NavigateActivity(30485)] = 32;
            // From value 33 to 59 the arguments rise in steps of exactly three, from 30490 up to
            // 30568, while earlier steps vary. The value still comes only from position, so the
            // step size has no effect on the map.
            messageList[Addin.NavigateActivity(30490)] = 33;
            messageList[Addin.NavigateActivity(30493)] = 34;
            messageList[Addin.NavigateActivity(30496)] = 35;
            messageList[Addin.NavigateActivity(30499)] = 36;
            messageList[Addin.NavigateActivity(30502)] = 37;
            messageList[Addin.NavigateActivity(30505)] = 38;
            messageList[Addin.NavigateActivity(30508)] = 39;
            messageList[Addin.NavigateActivity(30511)] = 40;
            messageList[Addin.NavigateActivity(30514)] = 41;
            messageList[Addin.NavigateActivity(30517)] = 42;
            messageList[Addin.NavigateActivity(30520)] = 43;
            messageList[Addin.NavigateActivity(30523)] = 44;
            messageList[Addin.NavigateActivity(30526)] = 45;
            messageList[Addin.NavigateActivity(30529)] = 46;
            messageList[Addin.NavigateActivity(30532)] = 47;
            messageList[Addin.NavigateActivity(30535)] = 48;
            messageList[Addin.NavigateActivity(30538)] = 49;
            messageList[Addin.NavigateActivity(30541)] = 50;
            messageList[Addin.NavigateActivity(30544)] = 51;
            messageList[Addin.NavigateActivity(30547)] = 52;
            messageList[Addin.NavigateActivity(30550)] = 53;
            messageList[Addin.NavigateActivity(30553)] = 54;
            messageList[Addin.NavigateActivity(30556)] = 55;
            messageList[Addin.NavigateActivity(30559)] = 56;
            messageList[Addin.NavigateActivity(30562)] = 57;
            messageList[Addin.NavigateActivity(30565)] = 58;
            messageList[Addin.NavigateActivity(30568)] = 59;
            messageList[Addin.NavigateActivity(30591)] = 60;
            messageList[Addin.NavigateActivity(30610)] = 61;
            messageList[Addin.NavigateActivity(30635)] = 62;
            messageList[Addin.NavigateActivity(30658)] = 63;
            messageList[Addin.NavigateActivity(31376)] = 64;
            messageList[Addin.NavigateActivity(30698)] = 65;
            messageList[Addin.NavigateActivity(30701)] = 66;
            messageList[Addin.NavigateActivity(30704)] = 67;
            // Argument 28812 for value 68, like 29210 for value 71, lies well below the
            // surrounding range. The map accepts arguments in any order, and the value is still
            // just the position.
            messageList[Addin.NavigateActivity(28812)] = 68;
            messageList[Addin.NavigateActivity(30707)] = 69;
            messageList[Addin.NavigateActivity(30710)] = 70;
            messageList[Addin.NavigateActivity(29210)] = 71;
            messageList[Addin.NavigateActivity(30713)] = 72;
            messageList[Addin.NavigateActivity(30716)] = 73;
            messageList[Addin.NavigateActivity(30719)] = 74;
            messageList[Addin.NavigateActivity(30722)] = 75;
            messageList[Addin.NavigateActivity(30725)] = 76;
            messageList[Addin.NavigateActivity(30728)] = 77;
            messageList[Addin.NavigateActivity(30731)] = 78;
            messageList[Addin.NavigateActivity(30734)] = 79;
            messageList[Addin.NavigateActivity(30737)] = 80;
            messageList[Addin.NavigateActivity(30740)] = 81;
            messageList[Addin.NavigateActivity(30743)] = 82;
            messageList[Addin.NavigateActivity(30746)] = 83;
            messageList[Addin.NavigateActivity(30749)] = 84;
            messageList[Addin.NavigateActivity(30752)] = 85;
            messageList[Addin.NavigateActivity(30755)] = 86;
            messageList[Addin.NavigateActivity(30758)] = 87;
            messageList[Addin.NavigateActivity(30761)] = 88;
            messageList[Addin.NavigateActivity(30764)] = 89;
            messageList[Addin.NavigateActivity(30767)] = 90;
            messageList[Addin.NavigateActivity(30770)] = 91;
            messageList[Addin.NavigateActivity(30789)] = 92;
            messageList[Addin.NavigateActivity(30796)] = 93;
            messageList[Addin.NavigateActivity(30817)] = 94;
            // This is the first of seven lines in this method that pass 31188, for values 95, 97,
            // 109, 111, 112, 117 and 125. If NavigateActivity returns the same string each time,
            // each later line overwrites the one before. That string then ends up mapped to 125,
            // and none of the other six values can be reached by lookup.
            messageList[Addin.NavigateActivity(31188)] = 95;
            // 37162 is the highest argument in the list, far above the rest. Its value, 96, still
            // comes from its position between the first two 31188 lines.
            messageList[Addin.NavigateActivity(37162)] = 96;
            // Second use of 31188. With equal strings this replaces value 95 with 97, and the
            // dictionary's count does not grow.
            messageList[Addin.NavigateActivity(31188)] = 97;
            messageList[Addin.NavigateActivity(31201)] = 98;
            messageList[Addin.NavigateActivity(30909)] = 99;
            messageList[Addin.NavigateActivity(31230)] = 100;
            messageList[Addin.NavigateActivity(31311)] = 101;
            messageList[Addin.NavigateActivity(31108)] = 102;
            messageList[Addin.NavigateActivity(31121)] = 103;
            messageList[Addin.NavigateActivity(31398)] = 104;
            messageList[Addin.NavigateActivity(31328)] = 105;
            messageList[Addin.NavigateActivity(32422)] = 106;
            messageList[Addin.NavigateActivity(31029)] = 107;
            messageList[Addin.NavigateActivity(31630)] = 108;
            // Third use of 31188. Under equal strings the entry now reads 109, and the two uses
            // just below rewrite it to 111 and then 112.
            messageList[Addin.NavigateActivity(31188)] = 109;
            messageList[Addin.NavigateActivity(32535)] = 110;
            messageList[Addin.NavigateActivity(31188)] = 111;
            messageList[Addin.NavigateActivity(31188)] = 112;
            messageList[Addin.NavigateActivity(30679)] = 113;
            messageList[Addin.NavigateActivity(30178)] = 114;
            messageList[Addin.NavigateActivity(30977)] = 115;
            messageList[Addin.NavigateActivity(31255)] = 116;
            // Sixth use of 31188, rewriting the same entry again under equal strings. Only the
            // seventh, at value 125, survives.
            messageList[Addin.NavigateActivity(31188)] = 117;
            messageList[Addin.NavigateActivity(31095)] = 118;
            messageList[Addin.NavigateActivity(31563)] = 119;
            messageList[Addin.NavigateActivity(31419)] = 120;
            messageList[Addin.NavigateActivity(31783)] = 121;
            messageList[Addin.NavigateActivity(32887)] = 122;
            messageList[Addin.NavigateActivity(31056)] = 123;
            messageList[Addin.NavigateActivity(31708)] = 124;
            // Last of the seven 31188 lines. Under equal strings, 125 is the value a lookup on
            // that string returns.
            messageList[Addin.NavigateActivity(31188)] = 125;
            messageList[Addin.NavigateActivity(33000)] = 126;
            messageList[Addin.NavigateActivity(32516)] = 127;
            messageList[Addin.NavigateActivity(30838)] = 128;
            messageList[Addin.NavigateActivity(30859)] = 129;
            messageList[Addin.NavigateActivity(30868)] = 130;
            messageList[Addin.NavigateActivity(30937)] = 131;
            messageList[Addin.NavigateActivity(30902)] = 132;
            messageList[Addin.NavigateActivity(31888)] = 133;
            messageList[Addin.NavigateActivity(30922)] = 134;
            messageList[Addin.NavigateActivity(31473)] = 135;
            messageList[Addin.NavigateActivity(32064)] = 136;
            messageList[Addin.NavigateActivity(31581)] = 137;
            messageList[Addin.NavigateActivity(31002)] = 138;
            messageList[Addin.NavigateActivity(31757)] = 139;
            // Argument 30276 was already used for value 13; if it yields the same string again,
            // that entry now reads 140 instead of 13. With this and the six 31188 repeats, the
            // finished map holds at most 223 entries, and 216 when equal arguments give equal
            // strings. Different arguments that return the same string would lower the count
            // further, with the later position winning.
            messageList[Addin.NavigateActivity(30276)] = 140;
            messageList[Addin.NavigateActivity(31981)] = 141;
            messageList[Addin.NavigateActivity(31430)] = 142;
            messageList[Addin.NavigateActivity(31907)] = 143;
            messageList[Addin.NavigateActivity(31824)] = 144;
            messageList[Addin.NavigateActivity(31958)] = 145;
            messageList[Addin.NavigateActivity(32037)] = 146;
            messageList[Addin.NavigateActivity(31387)] = 147;
            messageList[Addin.NavigateActivity(31778)] = 148;
            messageList[Addin.NavigateActivity(31169)] = 149;
            messageList[Addin.NavigateActivity(31140)] = 150;
            messageList[Addin.NavigateActivity(31499)] = 151;
            messageList[Addin.NavigateActivity(31734)] = 152;
            messageList[Addin.NavigateActivity(31635)] = 153;
            messageList[Addin.NavigateActivity(31282)] = 154;
            messageList[Addin.NavigateActivity(31854)] = 155;
            messageList[Addin.NavigateActivity(31809)] = 156;
            messageList[Addin.NavigateActivity(31931)] = 157;
            messageList[Addin.NavigateActivity(31351)] = 158;
            messageList[Addin.NavigateActivity(32138)] = 159;
            messageList[Addin.NavigateActivity(32083)] = 160;
            messageList[Addin.NavigateActivity(32096)] = 161;
            messageList[Addin.NavigateActivity(32162)] = 162;
            messageList[Addin.NavigateActivity(32119)] = 163;
            messageList[Addin.NavigateActivity(32151)] = 164;
            messageList[Addin.NavigateActivity(31576)] = 165;
            messageList[Addin.NavigateActivity(32175)] = 166;
            messageList[Addin.NavigateActivity(32247)] = 167;
            messageList[Addin.NavigateActivity(32192)] = 168;
            messageList[Addin.NavigateActivity(32205)] = 169;
            messageList[Addin.NavigateActivity(32228)] = 170;
            messageList[Addin.NavigateActivity(32315)] = 171;
            messageList[Addin.NavigateActivity(32260)] = 172;
            messageList[Addin.NavigateActivity(32273)] = 173;
            messageList[Addin.NavigateActivity(32296)] = 174;
            messageList[Addin.NavigateActivity(31802)] = 175;
            messageList[Addin.NavigateActivity(32328)] = 176;
            messageList[Addin.NavigateActivity(32396)] = 177;
            messageList[Addin.NavigateActivity(32341)] = 178;
            messageList[Addin.NavigateActivity(32354)] = 179;
            messageList[Addin.NavigateActivity(32409)] = 180;
            messageList[Addin.NavigateActivity(32377)] = 181;
            // 32020 at value 182 drops below its neighbours' arguments, as 32013 and 31875 do
            // further down. Position alone sets each value, so these entries need no special
            // handling.
            messageList[Addin.NavigateActivity(32020)] = 182;
            messageList[Addin.NavigateActivity(31617)] = 183;
            messageList[Addin.NavigateActivity(32490)] = 184;
            messageList[Addin.NavigateActivity(32435)] = 185;
            messageList[Addin.NavigateActivity(32448)] = 186;
            messageList[Addin.NavigateActivity(32471)] = 187;
            messageList[Addin.NavigateActivity(32503)] = 188;
            messageList[Addin.NavigateActivity(31843)] = 189;
            messageList[Addin.NavigateActivity(31713)] = 190;
            messageList[Addin.NavigateActivity(32603)] = 191;
            messageList[Addin.NavigateActivity(32548)] = 192;
            messageList[Addin.NavigateActivity(32561)] = 193;
            messageList[Addin.NavigateActivity(32627)] = 194;
            messageList[Addin.NavigateActivity(32584)] = 195;
            messageList[Addin.NavigateActivity(32616)] = 196;
            messageList[Addin.NavigateActivity(31660)] = 197;
            messageList[Addin.NavigateActivity(32640)] = 198;
            messageList[Addin.NavigateActivity(32712)] = 199;
            messageList[Addin.NavigateActivity(32657)] = 200;
            messageList[Addin.NavigateActivity(32670)] = 201;
            messageList[Addin.NavigateActivity(32693)] = 202;
            messageList[Addin.NavigateActivity(32780)] = 203;
            messageList[Addin.NavigateActivity(32725)] = 204;
            messageList[Addin.NavigateActivity(32738)] = 205;
            messageList[Addin.NavigateActivity(32761)] = 206;
            messageList[Addin.NavigateActivity(32013)] = 207;
            messageList[Addin.NavigateActivity(32793)] = 208;
            messageList[Addin.NavigateActivity(32861)] = 209;
            messageList[Addin.NavigateActivity(32806)] = 210;
            messageList[Addin.NavigateActivity(32819)] = 211;
            messageList[Addin.NavigateActivity(32874)] = 212;
            messageList[Addin.NavigateActivity(32842)] = 213;
            messageList[Addin.NavigateActivity(31875)] = 214;
            messageList[Addin.NavigateActivity(31695)] = 215;
            messageList[Addin.NavigateActivity(32955)] = 216;
            messageList[Addin.NavigateActivity(32900)] = 217;
            messageList[Addin.NavigateActivity(32913)] = 218;
            messageList[Addin.NavigateActivity(32936)] = 219;
            messageList[Addin.NavigateActivity(32968)] = 220;
            messageList[Addin.NavigateActivity(31920)] = 221;
            // This is the final pair, value 222; once it runs, messageList holds the finished
            // dictionary. The highest value stays 222 however many keys collapse, so under
            // duplicates the stored values skip numbers such as 13 and 95 and are not a dense
            // range over the entries.
            messageList[Addin.NavigateActivity(32981)] = 222;
        }

        /// <summary>
        /// Fills windowCache with the same 223 argument-and-value pairs, in the same order, that
        /// UnregisterDockingPane gives messageList. The two methods share no state, so each can run
        /// alone and the two fields stay separate objects. A change to the list in one method has
        /// to be repeated in the other, or a string could map to different integers in the two
        /// maps. Failure works the same way: an exception from NavigateActivity or a null key stops
        /// the fill and leaves windowCache partly built.
        /// </summary>
        private static void CleanDirectory()
        {
            // Assigning the new dictionary first discards any earlier windowCache. Code still
            // holding a reference to the old dictionary keeps seeing its old contents, while reads
            // through the field see this one, partly filled until the method returns.
            windowCache = new Dictionary<string, int>();
            // As in messageList, the value is the line's zero-based position: the string for 30069
            // maps to 0. So windowCache and messageList give the same integer for every key they
            // both hold.
            windowCache[Addin.NavigateActivity(30069)] = 0;
            windowCache[Addin.NavigateActivity(30080)] = 1;
            windowCache[Addin.NavigateActivity(30093)] = 2;
            windowCache[Addin.NavigateActivity(30110)] = 3;
            windowCache[Addin.NavigateActivity(30131)] = 4;
            windowCache[Addin.NavigateActivity(30144)] = 5;
            windowCache[Addin.NavigateActivity(30159)] = 6;
            // This is the same out-of-sequence argument, 30954 at value 7, as in the other map.
            // Keeping it at this position keeps the two maps aligned.
            windowCache[Addin.NavigateActivity(30954)] = 7;
            windowCache[Addin.NavigateActivity(30199)] = 8;
            windowCache[Addin.NavigateActivity(30218)] = 9;
            windowCache[Addin.NavigateActivity(30239)] = 10;
            windowCache[Addin.NavigateActivity(30256)] = 11;
            windowCache[Addin.NavigateActivity(30265)] = 12;
            windowCache[Addin.NavigateActivity(30276)] = 13;
            windowCache[Addin.NavigateActivity(30289)] = 14;
            windowCache[Addin.NavigateActivity(30302)] = 15;
            windowCache[Addin.NavigateActivity(30313)] = 16;
            windowCache[Addin.NavigateActivity(30322)] = 17;
            windowCache[Addin.NavigateActivity(30329)] = 18;
            windowCache[Addin.NavigateActivity(30336)] = 19;
            windowCache[Addin.NavigateActivity(30347)] = 20;
            windowCache[Addin.NavigateActivity(30356)] = 21;
            windowCache[Addin.NavigateActivity(30365)] = 22;
            windowCache[Addin.NavigateActivity(30372)] = 23;
            windowCache[Addin.NavigateActivity(30383)] = 24;
            windowCache[Addin.NavigateActivity(30394)] = 25;
            windowCache[Addin.NavigateActivity(30403)] = 26;
            windowCache[Addin.NavigateActivity(30414)] = 27;
            windowCache[Addin.NavigateActivity(30433)] = 28;
            windowCache[Addin.NavigateActivity(30442)] = 29;
            windowCache[Addin.NavigateActivity(30453)] = 30;
            windowCache[Addin.NavigateActivity(30468)] = 31;
            windowCache[Addin.NavigateActivity(30485)] = 32;
            windowCache[Addin.NavigateActivity(30490)] = 33;
            windowCache[Addin.NavigateActivity(30493)] = 34;
            windowCache[Addin.NavigateActivity(30496)] = 35;
            windowCache[Addin.NavigateActivity(30499)] = 36;
            windowCache[Addin.NavigateActivity(30502)] = 37;
            windowCache[Addin.NavigateActivity(30505)] = 38;
            windowCache[Addin.NavigateActivity(30508)] = 39;
            windowCache[Addin.NavigateActivity(30511)] = 40;
            windowCache[Addin.NavigateActivity(30514)] = 41;
            windowCache[Addin.NavigateActivity(30517)] = 42;
            windowCache[Addin.NavigateActivity(30520)] = 43;
            windowCache[Addin.NavigateActivity(30523)] = 44;
            windowCache[Addin.NavigateActivity(30526)] = 45;
            windowCache[Addin.NavigateActivity(30529)] = 46;
            windowCache[Addin.NavigateActivity(30532)] = 47;
            windowCache[Addin.NavigateActivity(30535)] = 48;
            windowCache[Addin.NavigateActivity(30538)] = 49;
            windowCache[Addin.NavigateActivity(30541)] = 50;
            windowCache[Addin.NavigateActivity(30544)] = 51;
            windowCache[Addin.NavigateActivity(30547)] = 52;
            windowCache[Addin.NavigateActivity(30550)] = 53;
            windowCache[Addin.NavigateActivity(30553)] = 54;
            windowCache[Addin.NavigateActivity(30556)] = 55;
            windowCache[Addin.NavigateActivity(30559)] = 56;
            windowCache[Addin.NavigateActivity(30562)] = 57;
            windowCache[Addin.NavigateActivity(30565)] = 58;
            windowCache[Addin.NavigateActivity(30568)] = 59;
            windowCache[Addin.NavigateActivity(30591)] = 60;
            windowCache[Addin.NavigateActivity(30610)] = 61;
            windowCache[Addin.NavigateActivity(30635)] = 62;
            windowCache[Addin.NavigateActivity(30658)] = 63;
            // 31376 at value 64 stands among lower arguments. The arguments here match the other
            // method line for line, which keeps the values equal across both maps.
            windowCache[Addin.NavigateActivity(31376)] = 64;
            windowCache[Addin.NavigateActivity(30698)] = 65;
            windowCache[Addin.NavigateActivity(30701)] = 66;
            windowCache[Addin.NavigateActivity(30704)] = 67;
            // 28812 here and 29210 a few entries on match the other list at values 68 and 71.
            windowCache[Addin.NavigateActivity(28812)] = 68;
            windowCache[Addin.NavigateActivity(30707)] = 69;
            windowCache[Addin.NavigateActivity(30710)] = 70;
            windowCache[Addin.NavigateActivity(29210)] = 71;
            windowCache[Addin.NavigateActivity(30713)] = 72;
            windowCache[Addin.NavigateActivity(30716)] = 73;
            windowCache[Addin.NavigateActivity(30719)] = 74;
            windowCache[Addin.NavigateActivity(30722)] = 75;
            windowCache[Addin.NavigateActivity(30725)] = 76;
            windowCache[Addin.NavigateActivity(30728)] = 77;
            windowCache[Addin.NavigateActivity(30731)] = 78;
            windowCache[Addin.NavigateActivity(30734)] = 79;
            windowCache[Addin.NavigateActivity(30737)] = 80;
            windowCache[Addin.NavigateActivity(30740)] = 81;
            windowCache[Addin.NavigateActivity(30743)] = 82;
            windowCache[Addin.NavigateActivity(30746)] = 83;
            windowCache[Addin.NavigateActivity(30749)] = 84;
            windowCache[Addin.NavigateActivity(30752)] = 85;
            windowCache[Addin.NavigateActivity(30755)] = 86;
            windowCache[Addin.NavigateActivity(30758)] = 87;
            windowCache[Addin.NavigateActivity(30761)] = 88;
            windowCache[Addin.NavigateActivity(30764)] = 89;
            windowCache[Addin.NavigateActivity(30767)] = 90;
            windowCache[Addin.NavigateActivity(30770)] = 91;
            windowCache[Addin.NavigateActivity(30789)] = 92;
            windowCache[Addin.NavigateActivity(30796)] = 93;
            windowCache[Addin.NavigateActivity(30817)] = 94;
            // This is the first of seven 31188 lines. Under equal strings the entry is rewritten
            // at 97, 109, 111, 112, 117 and finally 125, which is the value a windowCache lookup
            // then returns.
            windowCache[Addin.NavigateActivity(31188)] = 95;
            // Value 96 with argument 37162 matches the corresponding messageList entry.
            windowCache[Addin.NavigateActivity(37162)] = 96;
            windowCache[Addin.NavigateActivity(31188)] = 97;
            windowCache[Addin.NavigateActivity(31201)] = 98;
            windowCache[Addin.NavigateActivity(30909)] = 99;
            windowCache[Addin.NavigateActivity(31230)] = 100;
            windowCache[Addin.NavigateActivity(31311)] = 101;
            windowCache[Addin.NavigateActivity(31108)] = 102;
            windowCache[Addin.NavigateActivity(31121)] = 103;
            windowCache[Addin.NavigateActivity(31398)] = 104;
            windowCache[Addin.NavigateActivity(31328)] = 105;
            windowCache[Addin.NavigateActivity(32422)] = 106;
            windowCache[Addin.NavigateActivity(31029)] = 107;
            windowCache[Addin.NavigateActivity(31630)] = 108;
            windowCache[Addin.NavigateActivity(31188)] = 109;
            windowCache[Addin.NavigateActivity(32535)] = 110;
            windowCache[Addin.NavigateActivity(31188)] = 111;
            windowCache[Addin.NavigateActivity(31188)] = 112;
            // 30679 at 113 and 30178 at 114 fall far below their neighbours' arguments. Their
            // position alone fixes values 113 and 114 in both maps.
            windowCache[Addin.NavigateActivity(30679)] = 113;
            windowCache[Addin.NavigateActivity(30178)] = 114;
            windowCache[Addin.NavigateActivity(30977)] = 115;
            windowCache[Addin.NavigateActivity(31255)] = 116;
            windowCache[Addin.NavigateActivity(31188)] = 117;
            windowCache[Addin.NavigateActivity(31095)] = 118;
            windowCache[Addin.NavigateActivity(31563)] = 119;
            windowCache[Addin.NavigateActivity(31419)] = 120;
            windowCache[Addin.NavigateActivity(31783)] = 121;
            windowCache[Addin.NavigateActivity(32887)] = 122;
            windowCache[Addin.NavigateActivity(31056)] = 123;
            windowCache[Addin.NavigateActivity(31708)] = 124;
            // Last 31188 repeat. It sets the final value 125 for that string, the same value
            // messageList ends with.
            windowCache[Addin.NavigateActivity(31188)] = 125;
            windowCache[Addin.NavigateActivity(33000)] = 126;
            windowCache[Addin.NavigateActivity(32516)] = 127;
            windowCache[Addin.NavigateActivity(30838)] = 128;
            windowCache[Addin.NavigateActivity(30859)] = 129;
            windowCache[Addin.NavigateActivity(30868)] = 130;
            windowCache[Addin.NavigateActivity(30937)] = 131;
            windowCache[Addin.NavigateActivity(30902)] = 132;
            windowCache[Addin.NavigateActivity(31888)] = 133;
            windowCache[Addin.NavigateActivity(30922)] = 134;
            windowCache[Addin.NavigateActivity(31473)] = 135;
            windowCache[Addin.NavigateActivity(32064)] = 136;
            windowCache[Addin.NavigateActivity(31581)] = 137;
            windowCache[Addin.NavigateActivity(31002)] = 138;
            windowCache[Addin.NavigateActivity(31757)] = 139;
            // This repeats 30276, earlier given value 13. With equal strings windowCache ends with
            // 140 for it, matching messageList.
            windowCache[Addin.NavigateActivity(30276)] = 140;
            windowCache[Addin.NavigateActivity(31981)] = 141;
            windowCache[Addin.NavigateActivity(31430)] = 142;
            windowCache[Addin.NavigateActivity(31907)] = 143;
            windowCache[Addin.NavigateActivity(31824)] = 144;
            windowCache[Addin.NavigateActivity(31958)] = 145;
            windowCache[Addin.NavigateActivity(32037)] = 146;
            windowCache[Addin.NavigateActivity(31387)] = 147;
            windowCache[Addin.NavigateActivity(31778)] = 148;
            windowCache[Addin.NavigateActivity(31169)] = 149;
            windowCache[Addin.NavigateActivity(31140)] = 150;
            windowCache[Addin.NavigateActivity(31499)] = 151;
            windowCache[Addin.NavigateActivity(31734)] = 152;
            windowCache[Addin.NavigateActivity(31635)] = 153;
            windowCache[Addin.NavigateActivity(31282)] = 154;
            windowCache[Addin.NavigateActivity(31854)] = 155;
            windowCache[Addin.NavigateActivity(31809)] = 156;
            windowCache[Addin.NavigateActivity(31931)] = 157;
            windowCache[Addin.NavigateActivity(31351)] = 158;
            windowCache[Addin.NavigateActivity(32138)] = 159;
            windowCache[Addin.NavigateActivity(32083)] = 160;
            windowCache[Addin.NavigateActivity(32096)] = 161;
            windowCache[Addin.NavigateActivity(32162)] = 162;
            windowCache[Addin.NavigateActivity(32119)] = 163;
            windowCache[Addin.NavigateActivity(32151)] = 164;
            windowCache[Addin.NavigateActivity(31576)] = 165;
            windowCache[Addin.NavigateActivity(32175)] = 166;
            windowCache[Addin.NavigateActivity(32247)] = 167;
            windowCache[Addin.NavigateActivity(32192)] = 168;
            windowCache[Addin.NavigateActivity(32205)] = 169;
            windowCache[Addin.NavigateActivity(32228)] = 170;
            windowCache[Addin.NavigateActivity(32315)] = 171;
            windowCache[Addin.NavigateActivity(32260)] = 172;
            windowCache[Addin.NavigateActivity(32273)] = 173;
            windowCache[Addin.NavigateActivity(32296)] = 174;
            windowCache[Addin.NavigateActivity(31802)] = 175;
            windowCache[Addin.NavigateActivity(32328)] = 176;
            windowCache[Addin.NavigateActivity(32396)] = 177;
            windowCache[Addin.NavigateActivity(32341)] = 178;
            windowCache[Addin.NavigateActivity(32354)] = 179;
            windowCache[Addin.NavigateActivity(32409)] = 180;
            windowCache[Addin.NavigateActivity(32377)] = 181;
            windowCache[Addin.NavigateActivity(32020)] = 182;
            windowCache[Addin.NavigateActivity(31617)] = 183;
            windowCache[Addin.NavigateActivity(32490)] = 184;
            windowCache[Addin.NavigateActivity(32435)] = 185;
            windowCache[Addin.NavigateActivity(32448)] = 186;
            windowCache[Addin.NavigateActivity(32471)] = 187;
            windowCache[Addin.NavigateActivity(32503)] = 188;
            windowCache[Addin.NavigateActivity(31843)] = 189;
            windowCache[Addin.NavigateActivity(31713)] = 190;
            windowCache[Addin.NavigateActivity(32603)] = 191;
            windowCache[Addin.NavigateActivity(32548)] = 192;
            windowCache[Addin.NavigateActivity(32561)] = 193;
            windowCache[Addin.NavigateActivity(32627)] = 194;
            windowCache[Addin.NavigateActivity(32584)] = 195;
            windowCache[Addin.NavigateActivity(32616)] = 196;
            windowCache[Addin.NavigateActivity(31660)] = 197;
            windowCache[Addin.NavigateActivity(32640)] = 198;
            windowCache[Addin.NavigateActivity(32712)] = 199;
            windowCache[Addin.NavigateActivity(32657)] = 200;
            windowCache[Addin.NavigateActivity(32670)] = 201;
            windowCache[Addin.NavigateActivity(32693)] = 202;
            windowCache[Addin.NavigateActivity(32780)] = 203;
            windowCache[Addin.NavigateActivity(32725)] = 204;
            windowCache[Addin.NavigateActivity(32738)] = 205;
            windowCache[Addin.NavigateActivity(32761)] = 206;
            // 32013 at value 207 falls below its neighbours' arguments, as in the other method.
            // Matching the order exactly is what keeps values 207 onward equal across both maps.
            windowCache[Addin.NavigateActivity(32013)] = 207;
            windowCache[Addin.NavigateActivity(32793)] = 208;
            windowCache[Addin.NavigateActivity(32861)] = 209;
            windowCache[Addin.NavigateActivity(32806)] = 210;
            windowCache[Addin.NavigateActivity(32819)] = 211;
            windowCache[Addin.NavigateActivity(32874)] = 212;
            windowCache[Addin.NavigateActivity(32842)] = 213;
            windowCache[Addin.NavigateActivity(31875)] = 214;
            windowCache[Addin.NavigateActivity(31695)] = 215;
            windowCache[Addin.NavigateActivity(32955)] = 216;
            windowCache[Addin.NavigateActivity(32900)] = 217;
            windowCache[Addin.NavigateActivity(32913)] = 218;
            windowCache[Addin.NavigateActivity(32936)] = 219;
            windowCache[Addin.NavigateActivity(32968)] = 220;
            windowCache[Addin.NavigateActivity(31920)] = 221;
            // This is the last entry, value 222. Once it runs, windowCache holds at most 223 keys,
            // or 216 when equal arguments yield equal strings, which is the same count as
            // messageList.
            windowCache[Addin.NavigateActivity(32981)] = 222;
        }
    }
}
