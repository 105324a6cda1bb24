/*
 * Builds two string-to-integer lookup tables, handlerHandle and colorCollection. InsertDomain
 * fills handlerHandle and IncreaseProject fills colorCollection, each with keys from
 * PathEditor.TestAddin and literal values counting from 0 to 222. Both methods pass the same
 * arguments in the same order with the same values, so the tables agree on every key as long as
 * TestAddin gives the same string for the same argument. Each method first assigns a new
 * Dictionary to its field and then adds entries, so a second call replaces the table rather than
 * adding to it. Entries are written through the indexer, so a key that comes back twice keeps only
 * its last number and raises no error. Neither method reads the tables, so any lookup in a field
 * has to happen after the matching method has run.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal  partial  class PluginInvoker : DirectoryOptions
    {
        /// <summary>
        /// Fills handlerHandle with 223 assignments whose values run 0, 1, 2 and so on up to 222 in
        /// source order. The number stored for a key is the value on its line, unless the same key
        /// is assigned again further down, in which case the later value wins. The method takes no
        /// input and returns nothing; its only effect is to point the static field at the table it
        /// builds.
        /// </summary>
        static void InsertDomain() {
	        // Allocating the dictionary before any entry is written means the method never builds
	        // on leftover entries, so calling it twice gives the same table and not a doubled or
	        // merged one. No comparer is passed, so keys use default string equality, which is
	        // ordinal and case-sensitive: two strings that differ only in letter case become
	        // separate entries.
	        handlerHandle = new Dictionary<String, Int32>();
            // The indexer setter adds a key when it is absent and overwrites the value when it is
            // present, so unlike Add it never throws on a repeated key. A null key still throws
            // ArgumentNullException, so every TestAddin call in this list has to return a non-null
            // string for the method to finish. Lookup example: the string returned for 29062 maps
            // to 0.
            handlerHandle[PathEditor. TestAddin(29062)] = 0;
            // TestAddin is called once per line, which is 223 calls each time this method runs.
            // Only the returned string is kept, as the key; the integer argument itself is not
            // stored anywhere, so a later lookup needs that string and not the number.
            handlerHandle[PathEditor. TestAddin(29073)] = 1;
            handlerHandle[PathEditor. TestAddin(29086)] = 2;
            handlerHandle[PathEditor. TestAddin(29103)] = 3;
            handlerHandle[PathEditor. TestAddin(29124)] = 4;
            handlerHandle[PathEditor. TestAddin(29137)] = 5;
            handlerHandle[PathEditor. TestAddin(29152)] = 6;
            // Each value is a literal and is not computed from the argument. 29932 sits between
            // 29152 and 29192 in the list, yet it gets 7 only because it is the eighth assignment.
            // Adding a line means picking its number by hand.
            handlerHandle[PathEditor. TestAddin(29932)] = 7;
            handlerHandle[PathEditor. TestAddin(29192)] = 8;
            handlerHandle[PathEditor. TestAddin(29211)] = 9;
            handlerHandle[PathEditor. TestAddin(29232)] = 10;
            handlerHandle[PathEditor. TestAddin(29249)] = 11;
            handlerHandle[PathEditor. TestAddin(29258)] = 12;
            // 29269 is used again further down with the value 140. If TestAddin returns equal
            // strings for equal arguments, that later assignment replaces this 13, so a lookup of
            // that key yields 140 and no key is left holding 13.
            handlerHandle[PathEditor. TestAddin(29269)] = 13;
            handlerHandle[PathEditor. TestAddin(29282)] = 14;
            handlerHandle[PathEditor. TestAddin(29295)] = 15;
            handlerHandle[PathEditor. TestAddin(29306)] = 16;
            handlerHandle[PathEditor. TestAddin(29315)] = 17;
            handlerHandle[PathEditor. TestAddin(29322)] = 18;
            handlerHandle[PathEditor. TestAddin(29329)] = 19;
            handlerHandle[PathEditor. TestAddin(29340)] = 20;
            handlerHandle[PathEditor. TestAddin(29349)] = 21;
            handlerHandle[PathEditor. TestAddin(29358)] = 22;
            handlerHandle[PathEditor. TestAddin(29365)] = 23;
            handlerHandle[PathEditor. TestAddin(29376)] = 24;
            handlerHandle[PathEditor. TestAddin(29387)] = 25;
            handlerHandle[PathEditor. TestAddin(29396)] = 26;
            handlerHandle[PathEditor. TestAddin(29407)] = 27;
            handlerHandle[PathEditor. TestAddin(29426)] = 28;
            handlerHandle[PathEditor. TestAddin(29435)] = 29;
            handlerHandle[PathEditor. TestAddin(29446)] = 30;
            handlerHandle[PathEditor. TestAddin(29461)] = 31;
            handlerHandle[PathEditor. TestAddin(29478)] = 32;
            // From here to the value 55, the arguments rise in steps of 3 (29483, 29486 and so on
            // up to 29549) while the values still rise by 1. The step size in the argument has no
            // effect on the stored numbers.
            handlerHandle[PathEditor. TestAddin(29483)] = 33;
            handlerHandle[PathEditor. TestAddin(29486)] = 34;
            handlerHandle[PathEditor. TestAddin(29489)] = 35;
            handlerHandle[PathEditor. TestAddin(29492)] = 36;
            handlerHandle[PathEditor. TestAddin(29495)] = 37;
            handlerHandle[PathEditor. TestAddin(29498)] = 38;
            handlerHandle[PathEditor. TestAddin(29501)] = 39;
            handlerHandle[PathEditor. TestAddin(29504)] = 40;
            handlerHandle[PathEditor. TestAddin(29507)] = 41;
            handlerHandle[PathEditor. TestAddin(29510)] = 42;
            handlerHandle[PathEditor. TestAddin(29513)] = 43;
            handlerHandle[PathEditor. TestAddin(29516)] = 44;
            handlerHandle[PathEditor. TestAddin(29519)] = 45;
            handlerHandle[PathEditor. TestAddin(29522)] = 46;
            handlerHandle[PathEditor. TestAddin(29525)] = 47;
            handlerHandle[PathEditor. TestAddin(29528)] = 48;
            handlerHandle[PathEditor. TestAddin(29531)] = 49;
            handlerHandle[PathEditor. TestAddin(29534)] = 50;
            handlerHandle[PathEditor. TestAddin(29537)] = 51;
            handlerHandle[PathEditor. TestAddin(29540)] = 52;
            handlerHandle[PathEditor. TestAddin(29543)] = 53;
            handlerHandle[PathEditor. TestAddin(29546)] = 54;
            handlerHandle[PathEditor. TestAddin(29549)] = 55;
            // 28992 breaks the rising run of arguments but is still stored as 56. The same holds
            // for 29001, 29010, 28998, 28995, 29004 and 29007 further down: each gets its value
            // only from its place in this list.
            handlerHandle[PathEditor. TestAddin(28992)] = 56;
            handlerHandle[PathEditor. TestAddin(29552)] = 57;
            handlerHandle[PathEditor. TestAddin(29555)] = 58;
            handlerHandle[PathEditor. TestAddin(29558)] = 59;
            handlerHandle[PathEditor. TestAddin(29581)] = 60;
            handlerHandle[PathEditor. TestAddin(29600)] = 61;
            handlerHandle[PathEditor. TestAddin(29625)] = 62;
            handlerHandle[PathEditor. TestAddin(29648)] = 63;
            handlerHandle[PathEditor. TestAddin(30354)] = 64;
            handlerHandle[PathEditor. TestAddin(29688)] = 65;
            handlerHandle[PathEditor. TestAddin(29691)] = 66;
            handlerHandle[PathEditor. TestAddin(29001)] = 67;
            handlerHandle[PathEditor. TestAddin(29694)] = 68;
            handlerHandle[PathEditor. TestAddin(29697)] = 69;
            handlerHandle[PathEditor. TestAddin(29700)] = 70;
            handlerHandle[PathEditor. TestAddin(29703)] = 71;
            handlerHandle[PathEditor. TestAddin(29010)] = 72;
            handlerHandle[PathEditor. TestAddin(29706)] = 73;
            handlerHandle[PathEditor. TestAddin(29709)] = 74;
            handlerHandle[PathEditor. TestAddin(29712)] = 75;
            handlerHandle[PathEditor. TestAddin(28998)] = 76;
            handlerHandle[PathEditor. TestAddin(28995)] = 77;
            handlerHandle[PathEditor. TestAddin(29715)] = 78;
            handlerHandle[PathEditor. TestAddin(29718)] = 79;
            handlerHandle[PathEditor. TestAddin(29721)] = 80;
            handlerHandle[PathEditor. TestAddin(29724)] = 81;
            handlerHandle[PathEditor. TestAddin(29727)] = 82;
            handlerHandle[PathEditor. TestAddin(29730)] = 83;
            handlerHandle[PathEditor. TestAddin(29733)] = 84;
            handlerHandle[PathEditor. TestAddin(29736)] = 85;
            handlerHandle[PathEditor. TestAddin(29004)] = 86;
            handlerHandle[PathEditor. TestAddin(29739)] = 87;
            handlerHandle[PathEditor. TestAddin(29742)] = 88;
            handlerHandle[PathEditor. TestAddin(29007)] = 89;
            handlerHandle[PathEditor. TestAddin(29745)] = 90;
            handlerHandle[PathEditor. TestAddin(29748)] = 91;
            handlerHandle[PathEditor. TestAddin(29767)] = 92;
            handlerHandle[PathEditor. TestAddin(29774)] = 93;
            handlerHandle[PathEditor. TestAddin(29795)] = 94;
            // 30166 is assigned seven times in this method, with the values 95, 97, 109, 111, 112,
            // 117 and 125. If TestAddin returns the same string each time, each assignment
            // overwrites the one before, so the key ends up holding 125 and none of the six
            // earlier numbers is stored under it.
            handlerHandle[PathEditor. TestAddin(30166)] = 95;
            // 36140 is far above the neighbouring arguments, yet it gets 96 like any other line,
            // because the size of the argument plays no part in the value.
            handlerHandle[PathEditor. TestAddin(36140)] = 96;
            handlerHandle[PathEditor. TestAddin(30166)] = 97;
            handlerHandle[PathEditor. TestAddin(30179)] = 98;
            handlerHandle[PathEditor. TestAddin(29887)] = 99;
            handlerHandle[PathEditor. TestAddin(30208)] = 100;
            handlerHandle[PathEditor. TestAddin(30289)] = 101;
            handlerHandle[PathEditor. TestAddin(30086)] = 102;
            handlerHandle[PathEditor. TestAddin(30099)] = 103;
            handlerHandle[PathEditor. TestAddin(30376)] = 104;
            handlerHandle[PathEditor. TestAddin(30306)] = 105;
            handlerHandle[PathEditor. TestAddin(31400)] = 106;
            handlerHandle[PathEditor. TestAddin(30007)] = 107;
            handlerHandle[PathEditor. TestAddin(30608)] = 108;
            handlerHandle[PathEditor. TestAddin(30166)] = 109;
            handlerHandle[PathEditor. TestAddin(31513)] = 110;
            handlerHandle[PathEditor. TestAddin(30166)] = 111;
            // This is the fifth of the seven assignments to 30166. Its 112 lasts only until the
            // assignments at 117 and 125 further down.
            handlerHandle[PathEditor. TestAddin(30166)] = 112;
            handlerHandle[PathEditor. TestAddin(29669)] = 113;
            handlerHandle[PathEditor. TestAddin(29171)] = 114;
            handlerHandle[PathEditor. TestAddin(29955)] = 115;
            handlerHandle[PathEditor. TestAddin(30233)] = 116;
            handlerHandle[PathEditor. TestAddin(30166)] = 117;
            handlerHandle[PathEditor. TestAddin(30073)] = 118;
            handlerHandle[PathEditor. TestAddin(30541)] = 119;
            handlerHandle[PathEditor. TestAddin(30397)] = 120;
            handlerHandle[PathEditor. TestAddin(30761)] = 121;
            handlerHandle[PathEditor. TestAddin(31865)] = 122;
            handlerHandle[PathEditor. TestAddin(30034)] = 123;
            handlerHandle[PathEditor. TestAddin(30686)] = 124;
            handlerHandle[PathEditor. TestAddin(30166)] = 125;
            handlerHandle[PathEditor. TestAddin(31978)] = 126;
            handlerHandle[PathEditor. TestAddin(31494)] = 127;
            handlerHandle[PathEditor. TestAddin(29816)] = 128;
            handlerHandle[PathEditor. TestAddin(29837)] = 129;
            handlerHandle[PathEditor. TestAddin(29846)] = 130;
            handlerHandle[PathEditor. TestAddin(29915)] = 131;
            handlerHandle[PathEditor. TestAddin(29880)] = 132;
            handlerHandle[PathEditor. TestAddin(30866)] = 133;
            handlerHandle[PathEditor. TestAddin(29900)] = 134;
            handlerHandle[PathEditor. TestAddin(30451)] = 135;
            handlerHandle[PathEditor. TestAddin(31042)] = 136;
            handlerHandle[PathEditor. TestAddin(30559)] = 137;
            handlerHandle[PathEditor. TestAddin(29980)] = 138;
            handlerHandle[PathEditor. TestAddin(30735)] = 139;
            // This is the second assignment for 29269, after the first with the value 13. After
            // this line the key holds 140, provided TestAddin returns the same string both times.
            handlerHandle[PathEditor. TestAddin(29269)] = 140;
            handlerHandle[PathEditor. TestAddin(30959)] = 141;
            handlerHandle[PathEditor. TestAddin(30408)] = 142;
            handlerHandle[PathEditor. TestAddin(30885)] = 143;
            handlerHandle[PathEditor. TestAddin(30802)] = 144;
            handlerHandle[PathEditor. TestAddin(30936)] = 145;
            handlerHandle[PathEditor. TestAddin(31015)] = 146;
            handlerHandle[PathEditor. TestAddin(30365)] = 147;
            handlerHandle[PathEditor. TestAddin(30756)] = 148;
            handlerHandle[PathEditor. TestAddin(30147)] = 149;
            handlerHandle[PathEditor. TestAddin(30118)] = 150;
            handlerHandle[PathEditor. TestAddin(30477)] = 151;
            handlerHandle[PathEditor. TestAddin(30712)] = 152;
            handlerHandle[PathEditor. TestAddin(30613)] = 153;
            handlerHandle[PathEditor. TestAddin(30260)] = 154;
            handlerHandle[PathEditor. TestAddin(30832)] = 155;
            handlerHandle[PathEditor. TestAddin(30787)] = 156;
            handlerHandle[PathEditor. TestAddin(30909)] = 157;
            handlerHandle[PathEditor. TestAddin(30329)] = 158;
            handlerHandle[PathEditor. TestAddin(31116)] = 159;
            handlerHandle[PathEditor. TestAddin(31061)] = 160;
            handlerHandle[PathEditor. TestAddin(31074)] = 161;
            handlerHandle[PathEditor. TestAddin(31140)] = 162;
            handlerHandle[PathEditor. TestAddin(31097)] = 163;
            handlerHandle[PathEditor. TestAddin(31129)] = 164;
            handlerHandle[PathEditor. TestAddin(30554)] = 165;
            handlerHandle[PathEditor. TestAddin(31153)] = 166;
            handlerHandle[PathEditor. TestAddin(31225)] = 167;
            handlerHandle[PathEditor. TestAddin(31170)] = 168;
            handlerHandle[PathEditor. TestAddin(31183)] = 169;
            handlerHandle[PathEditor. TestAddin(31206)] = 170;
            handlerHandle[PathEditor. TestAddin(31293)] = 171;
            handlerHandle[PathEditor. TestAddin(31238)] = 172;
            handlerHandle[PathEditor. TestAddin(31251)] = 173;
            handlerHandle[PathEditor. TestAddin(31274)] = 174;
            handlerHandle[PathEditor. TestAddin(30780)] = 175;
            handlerHandle[PathEditor. TestAddin(31306)] = 176;
            handlerHandle[PathEditor. TestAddin(31374)] = 177;
            handlerHandle[PathEditor. TestAddin(31319)] = 178;
            handlerHandle[PathEditor. TestAddin(31332)] = 179;
            handlerHandle[PathEditor. TestAddin(31387)] = 180;
            handlerHandle[PathEditor. TestAddin(31355)] = 181;
            handlerHandle[PathEditor. TestAddin(30998)] = 182;
            handlerHandle[PathEditor. TestAddin(30595)] = 183;
            handlerHandle[PathEditor. TestAddin(31468)] = 184;
            handlerHandle[PathEditor. TestAddin(31413)] = 185;
            handlerHandle[PathEditor. TestAddin(31426)] = 186;
            handlerHandle[PathEditor. TestAddin(31449)] = 187;
            handlerHandle[PathEditor. TestAddin(31481)] = 188;
            handlerHandle[PathEditor. TestAddin(30821)] = 189;
            handlerHandle[PathEditor. TestAddin(30691)] = 190;
            handlerHandle[PathEditor. TestAddin(31581)] = 191;
            handlerHandle[PathEditor. TestAddin(31526)] = 192;
            handlerHandle[PathEditor. TestAddin(31539)] = 193;
            handlerHandle[PathEditor. TestAddin(31605)] = 194;
            handlerHandle[PathEditor. TestAddin(31562)] = 195;
            handlerHandle[PathEditor. TestAddin(31594)] = 196;
            handlerHandle[PathEditor. TestAddin(30638)] = 197;
            handlerHandle[PathEditor. TestAddin(31618)] = 198;
            handlerHandle[PathEditor. TestAddin(31690)] = 199;
            handlerHandle[PathEditor. TestAddin(31635)] = 200;
            handlerHandle[PathEditor. TestAddin(31648)] = 201;
            handlerHandle[PathEditor. TestAddin(31671)] = 202;
            handlerHandle[PathEditor. TestAddin(31758)] = 203;
            handlerHandle[PathEditor. TestAddin(31703)] = 204;
            handlerHandle[PathEditor. TestAddin(31716)] = 205;
            handlerHandle[PathEditor. TestAddin(31739)] = 206;
            handlerHandle[PathEditor. TestAddin(30991)] = 207;
            handlerHandle[PathEditor. TestAddin(31771)] = 208;
            handlerHandle[PathEditor. TestAddin(31839)] = 209;
            handlerHandle[PathEditor. TestAddin(31784)] = 210;
            handlerHandle[PathEditor. TestAddin(31797)] = 211;
            handlerHandle[PathEditor. TestAddin(31852)] = 212;
            handlerHandle[PathEditor. TestAddin(31820)] = 213;
            handlerHandle[PathEditor. TestAddin(30853)] = 214;
            handlerHandle[PathEditor. TestAddin(30673)] = 215;
            handlerHandle[PathEditor. TestAddin(31933)] = 216;
            handlerHandle[PathEditor. TestAddin(31878)] = 217;
            handlerHandle[PathEditor. TestAddin(31891)] = 218;
            handlerHandle[PathEditor. TestAddin(31914)] = 219;
            handlerHandle[PathEditor. TestAddin(31946)] = 220;
            handlerHandle[PathEditor. TestAddin(30898)] = 221;
            // The last entry takes 222, the highest value in the method. Every stored value
            // therefore lies between 0 and 222 inclusive. The table holds at most 223 entries, and
            // fewer wherever keys repeat, as they do for 30166 and 29269.
            handlerHandle[PathEditor. TestAddin(31959)] = 222;
        }

        /// <summary>
        /// Builds colorCollection from the same argument list and the same values that InsertDomain
        /// uses for handlerHandle, line for line. As a result the two tables return equal numbers
        /// for equal keys. That agreement holds only while both lists are edited together.
        /// </summary>
        static void IncreaseProject() {
	        // The same fresh-allocation rule applies as in InsertDomain. The field gets a new,
	        // empty dictionary with default ordinal string keys, so the two methods never share an
	        // instance, and rebuilding one table leaves the other as it was.
	        colorCollection = new Dictionary<String, Int32>();
            // Lookup example: the string from TestAddin(29062) maps to 0 here as well, the same as
            // in handlerHandle. As there, the indexer overwrites a repeated key instead of
            // throwing, and a null key would throw ArgumentNullException.
            colorCollection [PathEditor. TestAddin(29062)] = 0;
            colorCollection [PathEditor. TestAddin(29073)] = 1;
            colorCollection [PathEditor. TestAddin(29086)] = 2;
            colorCollection [PathEditor. TestAddin(29103)] = 3;
            colorCollection [PathEditor. TestAddin(29124)] = 4;
            colorCollection [PathEditor. TestAddin(29137)] = 5;
            colorCollection [PathEditor. TestAddin(29152)] = 6;
            colorCollection [PathEditor. TestAddin(29932)] = 7;
            colorCollection [PathEditor. TestAddin(29192)] = 8;
            colorCollection [PathEditor. TestAddin(29211)] = 9;
            colorCollection [PathEditor. TestAddin(29232)] = 10;
            colorCollection [PathEditor. TestAddin(29249)] = 11;
            colorCollection [PathEditor. TestAddin(29258)] = 12;
            // As in handlerHandle, 29269 is assigned again further down, with 140. If TestAddin is
            // consistent, this 13 is replaced and the final value for the key is 140.
            colorCollection [PathEditor. TestAddin(29269)] = 13;
            colorCollection [PathEditor. TestAddin(29282)] = 14;
            colorCollection [PathEditor. TestAddin(29295)] = 15;
            colorCollection [PathEditor. TestAddin(29306)] = 16;
            colorCollection [PathEditor. TestAddin(29315)] = 17;
            colorCollection [PathEditor. TestAddin(29322)] = 18;
            colorCollection [PathEditor. TestAddin(29329)] = 19;
            colorCollection [PathEditor. TestAddin(29340)] = 20;
            colorCollection [PathEditor. TestAddin(29349)] = 21;
            colorCollection [PathEditor. TestAddin(29358)] = 22;
            colorCollection [PathEditor. TestAddin(29365)] = 23;
            colorCollection [PathEditor. TestAddin(29376)] = 24;
            colorCollection [PathEditor. TestAddin(29387)] = 25;
            colorCollection [PathEditor. TestAddin(29396)] = 26;
            colorCollection [PathEditor. TestAddin(29407)] = 27;
            colorCollection [PathEditor. TestAddin(29426)] = 28;
            colorCollection [PathEditor. TestAddin(29435)] = 29;
            colorCollection [PathEditor. TestAddin(29446)] = 30;
            colorCollection [PathEditor. TestAddin(29461)] = 31;
            colorCollection [PathEditor. TestAddin(29478)] = 32;
            colorCollection [PathEditor. TestAddin(29483)] = 33;
            colorCollection [PathEditor. TestAddin(29486)] = 34;
            colorCollection [PathEditor. TestAddin(29489)] = 35;
            colorCollection [PathEditor. TestAddin(29492)] = 36;
            colorCollection [PathEditor. TestAddin(29495)] = 37;
            colorCollection [PathEditor. TestAddin(29498)] = 38;
            colorCollection [PathEditor. TestAddin(29501)] = 39;
            colorCollection [PathEditor. TestAddin(29504)] = 40;
            colorCollection [PathEditor. TestAddin(29507)] = 41;
            colorCollection [PathEditor. TestAddin(29510)] = 42;
            colorCollection [PathEditor. TestAddin(29513)] = 43;
            colorCollection [PathEditor. TestAddin(29516)] = 44;
            colorCollection [PathEditor. TestAddin(29519)] = 45;
            colorCollection [PathEditor. TestAddin(29522)] = 46;
            colorCollection [PathEditor. TestAddin(29525)] = 47;
            colorCollection [PathEditor. TestAddin(29528)] = 48;
            colorCollection [PathEditor. TestAddin(29531)] = 49;
            colorCollection [PathEditor. TestAddin(29534)] = 50;
            colorCollection [PathEditor. TestAddin(29537)] = 51;
            colorCollection [PathEditor. TestAddin(29540)] = 52;
            colorCollection [PathEditor. TestAddin(29543)] = 53;
            colorCollection [PathEditor. TestAddin(29546)] = 54;
            colorCollection [PathEditor. TestAddin(29549)] = 55;
            // 28992 is out of order among the rising arguments but is still stored as 56, its
            // position in the list. This matches the value it gets in handlerHandle.
            colorCollection [PathEditor. TestAddin(28992)] = 56;
            colorCollection [PathEditor. TestAddin(29552)] = 57;
            colorCollection [PathEditor. TestAddin(29555)] = 58;
            colorCollection [PathEditor. TestAddin(29558)] = 59;
            colorCollection [PathEditor. TestAddin(29581)] = 60;
            colorCollection [PathEditor. TestAddin(29600)] = 61;
            colorCollection [PathEditor. TestAddin(29625)] = 62;
            colorCollection [PathEditor. TestAddin(29648)] = 63;
            // 30354 gets 64 even though it is larger than the arguments that follow it. The value
            // comes from the line, not from sorting the arguments.
            colorCollection [PathEditor. TestAddin(30354)] = 64;
            colorCollection [PathEditor. TestAddin(29688)] = 65;
            colorCollection [PathEditor. TestAddin(29691)] = 66;
            colorCollection [PathEditor. TestAddin(29001)] = 67;
            colorCollection [PathEditor. TestAddin(29694)] = 68;
            colorCollection [PathEditor. TestAddin(29697)] = 69;
            colorCollection [PathEditor. TestAddin(29700)] = 70;
            colorCollection [PathEditor. TestAddin(29703)] = 71;
            colorCollection [PathEditor. TestAddin(29010)] = 72;
            colorCollection [PathEditor. TestAddin(29706)] = 73;
            colorCollection [PathEditor. TestAddin(29709)] = 74;
            colorCollection [PathEditor. TestAddin(29712)] = 75;
            colorCollection [PathEditor. TestAddin(28998)] = 76;
            colorCollection [PathEditor. TestAddin(28995)] = 77;
            colorCollection [PathEditor. TestAddin(29715)] = 78;
            colorCollection [PathEditor. TestAddin(29718)] = 79;
            colorCollection [PathEditor. TestAddin(29721)] = 80;
            colorCollection [PathEditor. TestAddin(29724)] = 81;
            colorCollection [PathEditor. TestAddin(29727)] = 82;
            colorCollection [PathEditor. TestAddin(29730)] = 83;
            colorCollection [PathEditor. TestAddin(29733)] = 84;
            colorCollection [PathEditor. TestAddin(29736)] = 85;
            colorCollection [PathEditor. TestAddin(29004)] = 86;
            colorCollection [PathEditor. TestAddin(29739)] = 87;
            colorCollection [PathEditor. TestAddin(29742)] = 88;
            colorCollection [PathEditor. TestAddin(29007)] = 89;
            colorCollection [PathEditor. TestAddin(29745)] = 90;
            colorCollection [PathEditor. TestAddin(29748)] = 91;
            colorCollection [PathEditor. TestAddin(29767)] = 92;
            colorCollection [PathEditor. TestAddin(29774)] = 93;
            colorCollection [PathEditor. TestAddin(29795)] = 94;
            // 30166 again appears seven times, at 95, 97, 109, 111, 112, 117 and 125. With a
            // consistent TestAddin only the last assignment, 125, survives.
            colorCollection [PathEditor. TestAddin(30166)] = 95;
            // 36140 maps to 96, the same as in handlerHandle. The two tables must stay
            // line-for-line equal if they are to agree.
            colorCollection [PathEditor. TestAddin(36140)] = 96;
            colorCollection [PathEditor. TestAddin(30166)] = 97;
            colorCollection [PathEditor. TestAddin(30179)] = 98;
            colorCollection [PathEditor. TestAddin(29887)] = 99;
            colorCollection [PathEditor. TestAddin(30208)] = 100;
            colorCollection [PathEditor. TestAddin(30289)] = 101;
            colorCollection [PathEditor. TestAddin(30086)] = 102;
            colorCollection [PathEditor. TestAddin(30099)] = 103;
            colorCollection [PathEditor. TestAddin(30376)] = 104;
            colorCollection [PathEditor. TestAddin(30306)] = 105;
            colorCollection [PathEditor. TestAddin(31400)] = 106;
            colorCollection [PathEditor. TestAddin(30007)] = 107;
            colorCollection [PathEditor. TestAddin(30608)] = 108;
            colorCollection [PathEditor. TestAddin(30166)] = 109;
            colorCollection [PathEditor. TestAddin(31513)] = 110;
            colorCollection [PathEditor. TestAddin(30166)] = 111;
            colorCollection [PathEditor. TestAddin(30166)] = 112;
            colorCollection [PathEditor. TestAddin(29669)] = 113;
            colorCollection [PathEditor. TestAddin(29171)] = 114;
            colorCollection [PathEditor. TestAddin(29955)] = 115;
            colorCollection [PathEditor. TestAddin(30233)] = 116;
            colorCollection [PathEditor. TestAddin(30166)] = 117;
            colorCollection [PathEditor. TestAddin(30073)] = 118;
            colorCollection [PathEditor. TestAddin(30541)] = 119;
            colorCollection [PathEditor. TestAddin(30397)] = 120;
            colorCollection [PathEditor. TestAddin(30761)] = 121;
            colorCollection [PathEditor. TestAddin(31865)] = 122;
            colorCollection [PathEditor. TestAddin(30034)] = 123;
            colorCollection [PathEditor. TestAddin(30686)] = 124;
            colorCollection [PathEditor. TestAddin(30166)] = 125;
            colorCollection [PathEditor. TestAddin(31978)] = 126;
            colorCollection [PathEditor. TestAddin(31494)] = 127;
            colorCollection [PathEditor. TestAddin(29816)] = 128;
            colorCollection [PathEditor. TestAddin(29837)] = 129;
            colorCollection [PathEditor. TestAddin(29846)] = 130;
            colorCollection [PathEditor. TestAddin(29915)] = 131;
            colorCollection [PathEditor. TestAddin(29880)] = 132;
            colorCollection [PathEditor. TestAddin(30866)] = 133;
            colorCollection [PathEditor. TestAddin(29900)] = 134;
            colorCollection [PathEditor. TestAddin(30451)] = 135;
            colorCollection [PathEditor. TestAddin(31042)] = 136;
            colorCollection [PathEditor. TestAddin(30559)] = 137;
            colorCollection [PathEditor. TestAddin(29980)] = 138;
            colorCollection [PathEditor. TestAddin(30735)] = 139;
            // This is the second assignment for 29269 in this table. From here on the key holds
            // 140 rather than the 13 set near the top.
            colorCollection [PathEditor. TestAddin(29269)] = 140;
            colorCollection [PathEditor. TestAddin(30959)] = 141;
            colorCollection [PathEditor. TestAddin(30408)] = 142;
            colorCollection [PathEditor. TestAddin(30885)] = 143;
            colorCollection [PathEditor. TestAddin(30802)] = 144;
            colorCollection [PathEditor. TestAddin(30936)] = 145;
            colorCollection [PathEditor. TestAddin(31015)] = 146;
            colorCollection [PathEditor. TestAddin(30365)] = 147;
            colorCollection [PathEditor. TestAddin(30756)] = 148;
            colorCollection [PathEditor. TestAddin(30147)] = 149;
            colorCollection [PathEditor. TestAddin(30118)] = 150;
            colorCollection [PathEditor. TestAddin(30477)] = 151;
            colorCollection [PathEditor. TestAddin(30712)] = 152;
            colorCollection [PathEditor. TestAddin(30613)] = 153;
            colorCollection [PathEditor. TestAddin(30260)] = 154;
            colorCollection [PathEditor. TestAddin(30832)] = 155;
            colorCollection [PathEditor. TestAddin(30787)] = 156;
            colorCollection [PathEditor. TestAddin(30909)] = 157;
            colorCollection [PathEditor. TestAddin(30329)] = 158;
            colorCollection [PathEditor. TestAddin(31116)] = 159;
            colorCollection [PathEditor. TestAddin(31061)] = 160;
            colorCollection [PathEditor. TestAddin(31074)] = 161;
            colorCollection [PathEditor. TestAddin(31140)] = 162;
            colorCollection [PathEditor. TestAddin(31097)] = 163;
            colorCollection [PathEditor. TestAddin(31129)] = 164;
            colorCollection [PathEditor. TestAddin(30554)] = 165;
            colorCollection [PathEditor. TestAddin(31153)] = 166;
            colorCollection [PathEditor. TestAddin(31225)] = 167;
            colorCollection [PathEditor. TestAddin(31170)] = 168;
            colorCollection [PathEditor. TestAddin(31183)] = 169;
            colorCollection [PathEditor. TestAddin(31206)] = 170;
            colorCollection [PathEditor. TestAddin(31293)] = 171;
            colorCollection [PathEditor. TestAddin(31238)] = 172;
            colorCollection [PathEditor. TestAddin(31251)] = 173;
            colorCollection [PathEditor. TestAddin(31274)] = 174;
            colorCollection [PathEditor. TestAddin(30780)] = 175;
            colorCollection [PathEditor. TestAddin(31306)] = 176;
            colorCollection [PathEditor. TestAddin(31374)] = 177;
            colorCollection [PathEditor. TestAddin(31319)] = 178;
            colorCollection [PathEditor. TestAddin(31332)] = 179;
            colorCollection [PathEditor. TestAddin(31387)] = 180;
            colorCollection [PathEditor. TestAddin(31355)] = 181;
            colorCollection [PathEditor. TestAddin(30998)] = 182;
            colorCollection [PathEditor. TestAddin(30595)] = 183;
            colorCollection [PathEditor. TestAddin(31468)] = 184;
            colorCollection [PathEditor. TestAddin(31413)] = 185;
            colorCollection [PathEditor. TestAddin(31426)] = 186;
            colorCollection [PathEditor. TestAddin(31449)] = 187;
            colorCollection [PathEditor. TestAddin(31481)] = 188;
            colorCollection [PathEditor. TestAddin(30821)] = 189;
            colorCollection [PathEditor. TestAddin(30691)] = 190;
            colorCollection [PathEditor. TestAddin(31581)] = 191;
            colorCollection [PathEditor. TestAddin(31526)] = 192;
            colorCollection [PathEditor. TestAddin(31539)] = 193;
            colorCollection [PathEditor. TestAddin(31605)] = 194;
            colorCollection [PathEditor. TestAddin(31562)] = 195;
            colorCollection [PathEditor. TestAddin(31594)] = 196;
            colorCollection [PathEditor. TestAddin(30638)] = 197;
            colorCollection [PathEditor. TestAddin(31618)] = 198;
            colorCollection [PathEditor. TestAddin(31690)] = 199;
            colorCollection [PathEditor. TestAddin(31635)] = 200;
            colorCollection [PathEditor. TestAddin(31648)] = 201;
            colorCollection [PathEditor. TestAddin(31671)] = 202;
            colorCollection [PathEditor. TestAddin(31758)] = 203;
            colorCollection [PathEditor. TestAddin(31703)] = 204;
            colorCollection [PathEditor. TestAddin(31716)] = 205;
            colorCollection [PathEditor. TestAddin(31739)] = 206;
            colorCollection [PathEditor. TestAddin(30991)] = 207;
            colorCollection [PathEditor. TestAddin(31771)] = 208;
            colorCollection [PathEditor. TestAddin(31839)] = 209;
            colorCollection [PathEditor. TestAddin(31784)] = 210;
            colorCollection [PathEditor. TestAddin(31797)] = 211;
            colorCollection [PathEditor. TestAddin(31852)] = 212;
            colorCollection [PathEditor. TestAddin(31820)] = 213;
            colorCollection [PathEditor. TestAddin(30853)] = 214;
            colorCollection [PathEditor. TestAddin(30673)] = 215;
            colorCollection [PathEditor. TestAddin(31933)] = 216;
            colorCollection [PathEditor. TestAddin(31878)] = 217;
            colorCollection [PathEditor. TestAddin(31891)] = 218;
            colorCollection [PathEditor. TestAddin(31914)] = 219;
            colorCollection [PathEditor. TestAddin(31946)] = 220;
            colorCollection [PathEditor. TestAddin(30898)] = 221;
            // This final assignment stores 222 and ends the table. As in handlerHandle, every
            // value lies between 0 and 222, and the entry count is 223 minus the number of
            // repeated keys.
            colorCollection [PathEditor. TestAddin(31959)] = 222;
        }
    }
}
