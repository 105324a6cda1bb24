/*
 * Builds two static string-to-integer lookup tables, nextVersion and currentKeywords. Their keys
 * are strings returned by ProcessStream.ListVector, and their values are codes from 0 to 222. Each
 * method allocates a fresh Dictionary<string, int> and fills it with indexer assignments in
 * ascending code order, so a key written more than once keeps the last, highest code. The two
 * methods pass ListVector the same sequence of arguments entry for entry, except at code 140. Both
 * fields are static, so every FormEventArgs instance shares one table, and rerunning a method
 * swaps in a new table rather than adding to the old one.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class FormEventArgs : CommandTree
    {
        /// <summary>
        /// Fills nextVersion with 223 assignments, one per code from 0 through 222. Each key is
        /// whatever string ProcessStream.ListVector returns for that line's argument. The value is
        /// only the line's position in the sequence; it does not depend on the argument. Because
        /// the indexer setter inserts or overwrites and never throws on a repeated key, the
        /// dictionary can end with fewer than 223 entries. That happens when several arguments
        /// produce equal strings. Code that looks a string up here gets back its final position in
        /// this sequence.
        /// </summary>
        private static void RemovePartition()
        {
            // Assigning a new dictionary replaces the whole table at once. Entries from a previous
            // call are dropped rather than merged, and any caller still holding the old reference
            // keeps seeing the old contents. With no comparer supplied, keys are matched by
            // ordinal, case-sensitive string equality.
            nextVersion = new Dictionary<string, int>();
            // Codes start at 0 and rise by exactly one per line. So the value of each entry equals
            // its zero-based position in this list, which lets the codes serve as dense indexes.
            nextVersion[ProcessStream.ListVector(31719)] = 0;
            nextVersion[ProcessStream.ListVector(31730)] = 1;
            nextVersion[ProcessStream.ListVector(31743)] = 2;
            nextVersion[ProcessStream.ListVector(31760)] = 3;
            nextVersion[ProcessStream.ListVector(31781)] = 4;
            nextVersion[ProcessStream.ListVector(31794)] = 5;
            nextVersion[ProcessStream.ListVector(31809)] = 6;
            // The arguments are not in ascending order here or further down. Only the order of the
            // lines fixes the codes, so swapping two lines swaps the codes their strings receive.
            nextVersion[ProcessStream.ListVector(32577)] = 7;
            nextVersion[ProcessStream.ListVector(31849)] = 8;
            nextVersion[ProcessStream.ListVector(31868)] = 9;
            nextVersion[ProcessStream.ListVector(31889)] = 10;
            nextVersion[ProcessStream.ListVector(31906)] = 11;
            nextVersion[ProcessStream.ListVector(31915)] = 12;
            nextVersion[ProcessStream.ListVector(31926)] = 13;
            nextVersion[ProcessStream.ListVector(31939)] = 14;
            nextVersion[ProcessStream.ListVector(31952)] = 15;
            nextVersion[ProcessStream.ListVector(31963)] = 16;
            nextVersion[ProcessStream.ListVector(31972)] = 17;
            nextVersion[ProcessStream.ListVector(31979)] = 18;
            nextVersion[ProcessStream.ListVector(31986)] = 19;
            nextVersion[ProcessStream.ListVector(31997)] = 20;
            nextVersion[ProcessStream.ListVector(32006)] = 21;
            nextVersion[ProcessStream.ListVector(32015)] = 22;
            nextVersion[ProcessStream.ListVector(32022)] = 23;
            nextVersion[ProcessStream.ListVector(32033)] = 24;
            nextVersion[ProcessStream.ListVector(32044)] = 25;
            nextVersion[ProcessStream.ListVector(32053)] = 26;
            nextVersion[ProcessStream.ListVector(32064)] = 27;
            nextVersion[ProcessStream.ListVector(32083)] = 28;
            nextVersion[ProcessStream.ListVector(32092)] = 29;
            nextVersion[ProcessStream.ListVector(32103)] = 30;
            nextVersion[ProcessStream.ListVector(32118)] = 31;
            nextVersion[ProcessStream.ListVector(32135)] = 32;
            nextVersion[ProcessStream.ListVector(32140)] = 33;
            nextVersion[ProcessStream.ListVector(32143)] = 34;
            nextVersion[ProcessStream.ListVector(32146)] = 35;
            nextVersion[ProcessStream.ListVector(32149)] = 36;
            nextVersion[ProcessStream.ListVector(32152)] = 37;
            nextVersion[ProcessStream.ListVector(32155)] = 38;
            nextVersion[ProcessStream.ListVector(32158)] = 39;
            // An argument far outside the surrounding range still takes the next code in sequence.
            // Here it gets code 40, between the strings for 32158 (39) and 32161 (41).
            nextVersion[ProcessStream.ListVector(166)] = 40;
            nextVersion[ProcessStream.ListVector(32161)] = 41;
            nextVersion[ProcessStream.ListVector(32164)] = 42;
            nextVersion[ProcessStream.ListVector(32167)] = 43;
            nextVersion[ProcessStream.ListVector(32170)] = 44;
            nextVersion[ProcessStream.ListVector(32173)] = 45;
            nextVersion[ProcessStream.ListVector(32176)] = 46;
            nextVersion[ProcessStream.ListVector(32179)] = 47;
            nextVersion[ProcessStream.ListVector(32182)] = 48;
            nextVersion[ProcessStream.ListVector(32185)] = 49;
            nextVersion[ProcessStream.ListVector(32188)] = 50;
            nextVersion[ProcessStream.ListVector(32191)] = 51;
            nextVersion[ProcessStream.ListVector(32194)] = 52;
            nextVersion[ProcessStream.ListVector(32197)] = 53;
            // As with code 40, this small argument simply takes its position, 54, in the run.
            nextVersion[ProcessStream.ListVector(163)] = 54;
            nextVersion[ProcessStream.ListVector(32200)] = 55;
            nextVersion[ProcessStream.ListVector(31649)] = 56;
            nextVersion[ProcessStream.ListVector(32203)] = 57;
            nextVersion[ProcessStream.ListVector(32206)] = 58;
            nextVersion[ProcessStream.ListVector(32209)] = 59;
            nextVersion[ProcessStream.ListVector(32232)] = 60;
            nextVersion[ProcessStream.ListVector(32251)] = 61;
            nextVersion[ProcessStream.ListVector(32276)] = 62;
            nextVersion[ProcessStream.ListVector(32299)] = 63;
            nextVersion[ProcessStream.ListVector(32999)] = 64;
            nextVersion[ProcessStream.ListVector(32339)] = 65;
            nextVersion[ProcessStream.ListVector(32342)] = 66;
            nextVersion[ProcessStream.ListVector(31658)] = 67;
            nextVersion[ProcessStream.ListVector(30447)] = 68;
            nextVersion[ProcessStream.ListVector(32345)] = 69;
            nextVersion[ProcessStream.ListVector(32348)] = 70;
            nextVersion[ProcessStream.ListVector(30845)] = 71;
            nextVersion[ProcessStream.ListVector(31667)] = 72;
            nextVersion[ProcessStream.ListVector(32351)] = 73;
            nextVersion[ProcessStream.ListVector(32354)] = 74;
            nextVersion[ProcessStream.ListVector(32357)] = 75;
            nextVersion[ProcessStream.ListVector(31655)] = 76;
            nextVersion[ProcessStream.ListVector(31652)] = 77;
            nextVersion[ProcessStream.ListVector(32360)] = 78;
            nextVersion[ProcessStream.ListVector(32363)] = 79;
            nextVersion[ProcessStream.ListVector(32366)] = 80;
            nextVersion[ProcessStream.ListVector(32369)] = 81;
            nextVersion[ProcessStream.ListVector(32372)] = 82;
            nextVersion[ProcessStream.ListVector(32375)] = 83;
            nextVersion[ProcessStream.ListVector(32378)] = 84;
            nextVersion[ProcessStream.ListVector(32381)] = 85;
            nextVersion[ProcessStream.ListVector(31661)] = 86;
            nextVersion[ProcessStream.ListVector(32384)] = 87;
            nextVersion[ProcessStream.ListVector(32387)] = 88;
            nextVersion[ProcessStream.ListVector(31664)] = 89;
            nextVersion[ProcessStream.ListVector(32390)] = 90;
            nextVersion[ProcessStream.ListVector(32393)] = 91;
            nextVersion[ProcessStream.ListVector(32412)] = 92;
            nextVersion[ProcessStream.ListVector(32419)] = 93;
            nextVersion[ProcessStream.ListVector(32440)] = 94;
            // First of several lines that pass the same argument, 32811, to ListVector. This one
            // writes code 95.
            nextVersion[ProcessStream.ListVector(32811)] = 95;
            // Code 96 goes to a different argument between two uses of 32811, so it survives as
            // its own entry.
            nextVersion[ProcessStream.ListVector(38785)] = 96;
            // Writes code 97 to the same key as code 95. The earlier value is overwritten and code
            // 95 no longer appears as a value.
            nextVersion[ProcessStream.ListVector(32811)] = 97;
            nextVersion[ProcessStream.ListVector(32824)] = 98;
            nextVersion[ProcessStream.ListVector(32532)] = 99;
            nextVersion[ProcessStream.ListVector(32853)] = 100;
            nextVersion[ProcessStream.ListVector(32934)] = 101;
            nextVersion[ProcessStream.ListVector(32731)] = 102;
            nextVersion[ProcessStream.ListVector(32744)] = 103;
            nextVersion[ProcessStream.ListVector(33021)] = 104;
            nextVersion[ProcessStream.ListVector(32951)] = 105;
            nextVersion[ProcessStream.ListVector(34045)] = 106;
            nextVersion[ProcessStream.ListVector(32652)] = 107;
            nextVersion[ProcessStream.ListVector(33253)] = 108;
            // Same argument again, so the key's value moves from 97 to 109.
            nextVersion[ProcessStream.ListVector(32811)] = 109;
            nextVersion[ProcessStream.ListVector(34158)] = 110;
            // Same argument once more; the value becomes 111.
            nextVersion[ProcessStream.ListVector(32811)] = 111;
            // Immediately overwrites 111 with 112. If ListVector returns the same string for the
            // same argument, code 111 is left with no key.
            nextVersion[ProcessStream.ListVector(32811)] = 112;
            nextVersion[ProcessStream.ListVector(32320)] = 113;
            nextVersion[ProcessStream.ListVector(31828)] = 114;
            nextVersion[ProcessStream.ListVector(32600)] = 115;
            nextVersion[ProcessStream.ListVector(32878)] = 116;
            // Same argument; the value moves to 117.
            nextVersion[ProcessStream.ListVector(32811)] = 117;
            nextVersion[ProcessStream.ListVector(32718)] = 118;
            nextVersion[ProcessStream.ListVector(33186)] = 119;
            nextVersion[ProcessStream.ListVector(33042)] = 120;
            nextVersion[ProcessStream.ListVector(33406)] = 121;
            nextVersion[ProcessStream.ListVector(34510)] = 122;
            nextVersion[ProcessStream.ListVector(32679)] = 123;
            nextVersion[ProcessStream.ListVector(33331)] = 124;
            // Last assignment for argument 32811 in this method, so its key ends mapped to 125.
            // Trace: the writes go 95, 97, 109, 111, 112, 117, 125, and each replaces the one
            // before. Codes 95, 97, 109, 111, 112 and 117 therefore have no key of their own in
            // the finished table. That holds unless some other argument yields the same string as
            // one of them.
            nextVersion[ProcessStream.ListVector(32811)] = 125;
            nextVersion[ProcessStream.ListVector(34623)] = 126;
            nextVersion[ProcessStream.ListVector(34139)] = 127;
            nextVersion[ProcessStream.ListVector(32461)] = 128;
            nextVersion[ProcessStream.ListVector(32482)] = 129;
            nextVersion[ProcessStream.ListVector(32491)] = 130;
            nextVersion[ProcessStream.ListVector(32560)] = 131;
            nextVersion[ProcessStream.ListVector(32525)] = 132;
            nextVersion[ProcessStream.ListVector(33511)] = 133;
            nextVersion[ProcessStream.ListVector(32545)] = 134;
            nextVersion[ProcessStream.ListVector(33096)] = 135;
            nextVersion[ProcessStream.ListVector(33687)] = 136;
            nextVersion[ProcessStream.ListVector(33204)] = 137;
            nextVersion[ProcessStream.ListVector(32625)] = 138;
            nextVersion[ProcessStream.ListVector(33380)] = 139;
            // In nextVersion, code 140 belongs to the string from argument 33625. The other method
            // uses a different argument at this position.
            nextVersion[ProcessStream.ListVector(33625)] = 140;
            nextVersion[ProcessStream.ListVector(33604)] = 141;
            nextVersion[ProcessStream.ListVector(33053)] = 142;
            nextVersion[ProcessStream.ListVector(33530)] = 143;
            nextVersion[ProcessStream.ListVector(33447)] = 144;
            nextVersion[ProcessStream.ListVector(33581)] = 145;
            nextVersion[ProcessStream.ListVector(33660)] = 146;
            nextVersion[ProcessStream.ListVector(33010)] = 147;
            nextVersion[ProcessStream.ListVector(33401)] = 148;
            nextVersion[ProcessStream.ListVector(32792)] = 149;
            nextVersion[ProcessStream.ListVector(32763)] = 150;
            nextVersion[ProcessStream.ListVector(33122)] = 151;
            nextVersion[ProcessStream.ListVector(33357)] = 152;
            nextVersion[ProcessStream.ListVector(33258)] = 153;
            nextVersion[ProcessStream.ListVector(32905)] = 154;
            nextVersion[ProcessStream.ListVector(33477)] = 155;
            nextVersion[ProcessStream.ListVector(33432)] = 156;
            nextVersion[ProcessStream.ListVector(33554)] = 157;
            nextVersion[ProcessStream.ListVector(32974)] = 158;
            nextVersion[ProcessStream.ListVector(33761)] = 159;
            nextVersion[ProcessStream.ListVector(33706)] = 160;
            nextVersion[ProcessStream.ListVector(33719)] = 161;
            nextVersion[ProcessStream.ListVector(33785)] = 162;
            nextVersion[ProcessStream.ListVector(33742)] = 163;
            nextVersion[ProcessStream.ListVector(33774)] = 164;
            nextVersion[ProcessStream.ListVector(33199)] = 165;
            nextVersion[ProcessStream.ListVector(33798)] = 166;
            nextVersion[ProcessStream.ListVector(33870)] = 167;
            nextVersion[ProcessStream.ListVector(33815)] = 168;
            nextVersion[ProcessStream.ListVector(33828)] = 169;
            nextVersion[ProcessStream.ListVector(33851)] = 170;
            nextVersion[ProcessStream.ListVector(33938)] = 171;
            nextVersion[ProcessStream.ListVector(33883)] = 172;
            nextVersion[ProcessStream.ListVector(33896)] = 173;
            nextVersion[ProcessStream.ListVector(33919)] = 174;
            nextVersion[ProcessStream.ListVector(33425)] = 175;
            nextVersion[ProcessStream.ListVector(33951)] = 176;
            nextVersion[ProcessStream.ListVector(34019)] = 177;
            nextVersion[ProcessStream.ListVector(33964)] = 178;
            nextVersion[ProcessStream.ListVector(33977)] = 179;
            nextVersion[ProcessStream.ListVector(34032)] = 180;
            nextVersion[ProcessStream.ListVector(34000)] = 181;
            // Entries continue strictly in order. Code 182 is the string from 33643, placed
            // between 181 and 183 regardless of its argument's size.
            nextVersion[ProcessStream.ListVector(33643)] = 182;
            nextVersion[ProcessStream.ListVector(33240)] = 183;
            nextVersion[ProcessStream.ListVector(34113)] = 184;
            nextVersion[ProcessStream.ListVector(34058)] = 185;
            nextVersion[ProcessStream.ListVector(34071)] = 186;
            nextVersion[ProcessStream.ListVector(34094)] = 187;
            nextVersion[ProcessStream.ListVector(34126)] = 188;
            nextVersion[ProcessStream.ListVector(33466)] = 189;
            nextVersion[ProcessStream.ListVector(33336)] = 190;
            nextVersion[ProcessStream.ListVector(34226)] = 191;
            nextVersion[ProcessStream.ListVector(34171)] = 192;
            nextVersion[ProcessStream.ListVector(34184)] = 193;
            nextVersion[ProcessStream.ListVector(34250)] = 194;
            nextVersion[ProcessStream.ListVector(34207)] = 195;
            nextVersion[ProcessStream.ListVector(34239)] = 196;
            nextVersion[ProcessStream.ListVector(33283)] = 197;
            nextVersion[ProcessStream.ListVector(34263)] = 198;
            nextVersion[ProcessStream.ListVector(34335)] = 199;
            nextVersion[ProcessStream.ListVector(34280)] = 200;
            nextVersion[ProcessStream.ListVector(34293)] = 201;
            nextVersion[ProcessStream.ListVector(34316)] = 202;
            nextVersion[ProcessStream.ListVector(34403)] = 203;
            nextVersion[ProcessStream.ListVector(34348)] = 204;
            nextVersion[ProcessStream.ListVector(34361)] = 205;
            nextVersion[ProcessStream.ListVector(34384)] = 206;
            nextVersion[ProcessStream.ListVector(33636)] = 207;
            nextVersion[ProcessStream.ListVector(34416)] = 208;
            nextVersion[ProcessStream.ListVector(34484)] = 209;
            nextVersion[ProcessStream.ListVector(34429)] = 210;
            nextVersion[ProcessStream.ListVector(34442)] = 211;
            nextVersion[ProcessStream.ListVector(34497)] = 212;
            nextVersion[ProcessStream.ListVector(34465)] = 213;
            nextVersion[ProcessStream.ListVector(33498)] = 214;
            nextVersion[ProcessStream.ListVector(33318)] = 215;
            nextVersion[ProcessStream.ListVector(34578)] = 216;
            nextVersion[ProcessStream.ListVector(34523)] = 217;
            nextVersion[ProcessStream.ListVector(34536)] = 218;
            nextVersion[ProcessStream.ListVector(34559)] = 219;
            nextVersion[ProcessStream.ListVector(34591)] = 220;
            nextVersion[ProcessStream.ListVector(33543)] = 221;
            // Final entry. 222 is the highest code written, so values here range from 0 to 222
            // with no negative codes.
            nextVersion[ProcessStream.ListVector(34604)] = 222;
        }

        /// <summary>
        /// Fills currentKeywords with the same pattern as the method above: 223 indexer assignments
        /// giving codes 0 through 222 in order. It uses the same ListVector arguments except at
        /// code 140. Repeated keys keep the last code written, so the finished dictionary can hold
        /// fewer than 223 entries. A lookup returns the string's final position in this sequence.
        /// </summary>
        private static void GenerateStub()
        {
            // Allocating a fresh dictionary discards any table from an earlier call. Readers that
            // kept the previous reference still see the previous contents. The default comparer
            // compares keys ordinally and case-sensitively.
            currentKeywords = new Dictionary<string, int>();
            // As in nextVersion, each value equals the line's zero-based position in the list.
            currentKeywords[ProcessStream.ListVector(31719)] = 0;
            currentKeywords[ProcessStream.ListVector(31730)] = 1;
            currentKeywords[ProcessStream.ListVector(31743)] = 2;
            currentKeywords[ProcessStream.ListVector(31760)] = 3;
            currentKeywords[ProcessStream.ListVector(31781)] = 4;
            currentKeywords[ProcessStream.ListVector(31794)] = 5;
            currentKeywords[ProcessStream.ListVector(31809)] = 6;
            currentKeywords[ProcessStream.ListVector(32577)] = 7;
            currentKeywords[ProcessStream.ListVector(31849)] = 8;
            currentKeywords[ProcessStream.ListVector(31868)] = 9;
            currentKeywords[ProcessStream.ListVector(31889)] = 10;
            currentKeywords[ProcessStream.ListVector(31906)] = 11;
            currentKeywords[ProcessStream.ListVector(31915)] = 12;
            currentKeywords[ProcessStream.ListVector(31926)] = 13;
            currentKeywords[ProcessStream.ListVector(31939)] = 14;
            currentKeywords[ProcessStream.ListVector(31952)] = 15;
            currentKeywords[ProcessStream.ListVector(31963)] = 16;
            currentKeywords[ProcessStream.ListVector(31972)] = 17;
            currentKeywords[ProcessStream.ListVector(31979)] = 18;
            currentKeywords[ProcessStream.ListVector(31986)] = 19;
            currentKeywords[ProcessStream.ListVector(31997)] = 20;
            currentKeywords[ProcessStream.ListVector(32006)] = 21;
            currentKeywords[ProcessStream.ListVector(32015)] = 22;
            currentKeywords[ProcessStream.ListVector(32022)] = 23;
            currentKeywords[ProcessStream.ListVector(32033)] = 24;
            currentKeywords[ProcessStream.ListVector(32044)] = 25;
            currentKeywords[ProcessStream.ListVector(32053)] = 26;
            currentKeywords[ProcessStream.ListVector(32064)] = 27;
            currentKeywords[ProcessStream.ListVector(32083)] = 28;
            currentKeywords[ProcessStream.ListVector(32092)] = 29;
            currentKeywords[ProcessStream.ListVector(32103)] = 30;
            currentKeywords[ProcessStream.ListVector(32118)] = 31;
            currentKeywords[ProcessStream.ListVector(32135)] = 32;
            currentKeywords[ProcessStream.ListVector(32140)] = 33;
            currentKeywords[ProcessStream.ListVector(32143)] = 34;
            currentKeywords[ProcessStream.ListVector(32146)] = 35;
            currentKeywords[ProcessStream.ListVector(32149)] = 36;
            currentKeywords[ProcessStream.ListVector(32152)] = 37;
            currentKeywords[ProcessStream.ListVector(32155)] = 38;
            currentKeywords[ProcessStream.ListVector(32158)] = 39;
            // The small argument 166 takes code 40 here too, matching nextVersion.
            currentKeywords[ProcessStream.ListVector(166)] = 40;
            currentKeywords[ProcessStream.ListVector(32161)] = 41;
            currentKeywords[ProcessStream.ListVector(32164)] = 42;
            currentKeywords[ProcessStream.ListVector(32167)] = 43;
            currentKeywords[ProcessStream.ListVector(32170)] = 44;
            currentKeywords[ProcessStream.ListVector(32173)] = 45;
            currentKeywords[ProcessStream.ListVector(32176)] = 46;
            currentKeywords[ProcessStream.ListVector(32179)] = 47;
            currentKeywords[ProcessStream.ListVector(32182)] = 48;
            currentKeywords[ProcessStream.ListVector(32185)] = 49;
            currentKeywords[ProcessStream.ListVector(32188)] = 50;
            currentKeywords[ProcessStream.ListVector(32191)] = 51;
            currentKeywords[ProcessStream.ListVector(32194)] = 52;
            currentKeywords[ProcessStream.ListVector(32197)] = 53;
            currentKeywords[ProcessStream.ListVector(163)] = 54;
            currentKeywords[ProcessStream.ListVector(32200)] = 55;
            currentKeywords[ProcessStream.ListVector(31649)] = 56;
            currentKeywords[ProcessStream.ListVector(32203)] = 57;
            currentKeywords[ProcessStream.ListVector(32206)] = 58;
            currentKeywords[ProcessStream.ListVector(32209)] = 59;
            currentKeywords[ProcessStream.ListVector(32232)] = 60;
            currentKeywords[ProcessStream.ListVector(32251)] = 61;
            currentKeywords[ProcessStream.ListVector(32276)] = 62;
            currentKeywords[ProcessStream.ListVector(32299)] = 63;
            currentKeywords[ProcessStream.ListVector(32999)] = 64;
            currentKeywords[ProcessStream.ListVector(32339)] = 65;
            currentKeywords[ProcessStream.ListVector(32342)] = 66;
            currentKeywords[ProcessStream.ListVector(31658)] = 67;
            currentKeywords[ProcessStream.ListVector(30447)] = 68;
            currentKeywords[ProcessStream.ListVector(32345)] = 69;
            currentKeywords[ProcessStream.ListVector(32348)] = 70;
            currentKeywords[ProcessStream.ListVector(30845)] = 71;
            currentKeywords[ProcessStream.ListVector(31667)] = 72;
            currentKeywords[ProcessStream.ListVector(32351)] = 73;
            currentKeywords[ProcessStream.ListVector(32354)] = 74;
            currentKeywords[ProcessStream.ListVector(32357)] = 75;
            currentKeywords[ProcessStream.ListVector(31655)] = 76;
            currentKeywords[ProcessStream.ListVector(31652)] = 77;
            currentKeywords[ProcessStream.ListVector(32360)] = 78;
            currentKeywords[ProcessStream.ListVector(32363)] = 79;
            currentKeywords[ProcessStream.ListVector(32366)] = 80;
            currentKeywords[ProcessStream.ListVector(32369)] = 81;
            currentKeywords[ProcessStream.ListVector(32372)] = 82;
            currentKeywords[ProcessStream.ListVector(32375)] = 83;
            currentKeywords[ProcessStream.ListVector(32378)] = 84;
            currentKeywords[ProcessStream.ListVector(32381)] = 85;
            currentKeywords[ProcessStream.ListVector(31661)] = 86;
            currentKeywords[ProcessStream.ListVector(32384)] = 87;
            currentKeywords[ProcessStream.ListVector(32387)] = 88;
            currentKeywords[ProcessStream.ListVector(31664)] = 89;
            currentKeywords[ProcessStream.ListVector(32390)] = 90;
            currentKeywords[ProcessStream.ListVector(32393)] = 91;
            currentKeywords[ProcessStream.ListVector(32412)] = 92;
            currentKeywords[ProcessStream.ListVector(32419)] = 93;
            currentKeywords[ProcessStream.ListVector(32440)] = 94;
            // First write for argument 32811 in this table, with code 95. Later lines reuse the
            // argument and overwrite it.
            currentKeywords[ProcessStream.ListVector(32811)] = 95;
            currentKeywords[ProcessStream.ListVector(38785)] = 96;
            // Replaces 95 with 97 for the same key.
            currentKeywords[ProcessStream.ListVector(32811)] = 97;
            currentKeywords[ProcessStream.ListVector(32824)] = 98;
            currentKeywords[ProcessStream.ListVector(32532)] = 99;
            currentKeywords[ProcessStream.ListVector(32853)] = 100;
            currentKeywords[ProcessStream.ListVector(32934)] = 101;
            currentKeywords[ProcessStream.ListVector(32731)] = 102;
            currentKeywords[ProcessStream.ListVector(32744)] = 103;
            currentKeywords[ProcessStream.ListVector(33021)] = 104;
            currentKeywords[ProcessStream.ListVector(32951)] = 105;
            currentKeywords[ProcessStream.ListVector(34045)] = 106;
            currentKeywords[ProcessStream.ListVector(32652)] = 107;
            currentKeywords[ProcessStream.ListVector(33253)] = 108;
            currentKeywords[ProcessStream.ListVector(32811)] = 109;
            currentKeywords[ProcessStream.ListVector(34158)] = 110;
            currentKeywords[ProcessStream.ListVector(32811)] = 111;
            currentKeywords[ProcessStream.ListVector(32811)] = 112;
            currentKeywords[ProcessStream.ListVector(32320)] = 113;
            currentKeywords[ProcessStream.ListVector(31828)] = 114;
            currentKeywords[ProcessStream.ListVector(32600)] = 115;
            currentKeywords[ProcessStream.ListVector(32878)] = 116;
            currentKeywords[ProcessStream.ListVector(32811)] = 117;
            currentKeywords[ProcessStream.ListVector(32718)] = 118;
            currentKeywords[ProcessStream.ListVector(33186)] = 119;
            currentKeywords[ProcessStream.ListVector(33042)] = 120;
            currentKeywords[ProcessStream.ListVector(33406)] = 121;
            currentKeywords[ProcessStream.ListVector(34510)] = 122;
            currentKeywords[ProcessStream.ListVector(32679)] = 123;
            currentKeywords[ProcessStream.ListVector(33331)] = 124;
            // Last use of argument 32811 in this method. Its key ends mapped to 125, the same
            // final value nextVersion gives it, after passing through 95, 97, 109, 111, 112 and
            // 117.
            currentKeywords[ProcessStream.ListVector(32811)] = 125;
            currentKeywords[ProcessStream.ListVector(34623)] = 126;
            currentKeywords[ProcessStream.ListVector(34139)] = 127;
            currentKeywords[ProcessStream.ListVector(32461)] = 128;
            currentKeywords[ProcessStream.ListVector(32482)] = 129;
            currentKeywords[ProcessStream.ListVector(32491)] = 130;
            currentKeywords[ProcessStream.ListVector(32560)] = 131;
            currentKeywords[ProcessStream.ListVector(32525)] = 132;
            currentKeywords[ProcessStream.ListVector(33511)] = 133;
            currentKeywords[ProcessStream.ListVector(32545)] = 134;
            currentKeywords[ProcessStream.ListVector(33096)] = 135;
            currentKeywords[ProcessStream.ListVector(33687)] = 136;
            currentKeywords[ProcessStream.ListVector(33204)] = 137;
            currentKeywords[ProcessStream.ListVector(32625)] = 138;
            currentKeywords[ProcessStream.ListVector(33380)] = 139;
            // This argument was already used for code 13 above. If ListVector returns the same
            // string both times, that key's value changes from 13 to 140 and no new entry is
            // added. The string from 33625 is never inserted into this table, while nextVersion
            // maps it to 140. A lookup of the 31926 string then returns 140 here but 13 in
            // nextVersion.
            currentKeywords[ProcessStream.ListVector(31926)] = 140;
            currentKeywords[ProcessStream.ListVector(33604)] = 141;
            currentKeywords[ProcessStream.ListVector(33053)] = 142;
            currentKeywords[ProcessStream.ListVector(33530)] = 143;
            currentKeywords[ProcessStream.ListVector(33447)] = 144;
            currentKeywords[ProcessStream.ListVector(33581)] = 145;
            currentKeywords[ProcessStream.ListVector(33660)] = 146;
            currentKeywords[ProcessStream.ListVector(33010)] = 147;
            currentKeywords[ProcessStream.ListVector(33401)] = 148;
            currentKeywords[ProcessStream.ListVector(32792)] = 149;
            currentKeywords[ProcessStream.ListVector(32763)] = 150;
            currentKeywords[ProcessStream.ListVector(33122)] = 151;
            currentKeywords[ProcessStream.ListVector(33357)] = 152;
            currentKeywords[ProcessStream.ListVector(33258)] = 153;
            currentKeywords[ProcessStream.ListVector(32905)] = 154;
            currentKeywords[ProcessStream.ListVector(33477)] = 155;
            currentKeywords[ProcessStream.ListVector(33432)] = 156;
            currentKeywords[ProcessStream.ListVector(33554)] = 157;
            currentKeywords[ProcessStream.ListVector(32974)] = 158;
            currentKeywords[ProcessStream.ListVector(33761)] = 159;
            currentKeywords[ProcessStream.ListVector(33706)] = 160;
            currentKeywords[ProcessStream.ListVector(33719)] = 161;
            currentKeywords[ProcessStream.ListVector(33785)] = 162;
            currentKeywords[ProcessStream.ListVector(33742)] = 163;
            currentKeywords[ProcessStream.ListVector(33774)] = 164;
            currentKeywords[ProcessStream.ListVector(33199)] = 165;
            currentKeywords[ProcessStream.ListVector(33798)] = 166;
            currentKeywords[ProcessStream.ListVector(33870)] = 167;
            currentKeywords[ProcessStream.ListVector(33815)] = 168;
            currentKeywords[ProcessStream.ListVector(33828)] = 169;
            currentKeywords[ProcessStream.ListVector(33851)] = 170;
            currentKeywords[ProcessStream.ListVector(33938)] = 171;
            currentKeywords[ProcessStream.ListVector(33883)] = 172;
            currentKeywords[ProcessStream.ListVector(33896)] = 173;
            currentKeywords[ProcessStream.ListVector(33919)] = 174;
            currentKeywords[ProcessStream.ListVector(33425)] = 175;
            currentKeywords[ProcessStream.ListVector(33951)] = 176;
            currentKeywords[ProcessStream.ListVector(34019)] = 177;
            currentKeywords[ProcessStream.ListVector(33964)] = 178;
            currentKeywords[ProcessStream.ListVector(33977)] = 179;
            currentKeywords[ProcessStream.ListVector(34032)] = 180;
            currentKeywords[ProcessStream.ListVector(34000)] = 181;
            // As in nextVersion, code 182 goes to the string from 33643, so the two tables agree
            // at this position.
            currentKeywords[ProcessStream.ListVector(33643)] = 182;
            currentKeywords[ProcessStream.ListVector(33240)] = 183;
            currentKeywords[ProcessStream.ListVector(34113)] = 184;
            currentKeywords[ProcessStream.ListVector(34058)] = 185;
            currentKeywords[ProcessStream.ListVector(34071)] = 186;
            currentKeywords[ProcessStream.ListVector(34094)] = 187;
            currentKeywords[ProcessStream.ListVector(34126)] = 188;
            currentKeywords[ProcessStream.ListVector(33466)] = 189;
            currentKeywords[ProcessStream.ListVector(33336)] = 190;
            currentKeywords[ProcessStream.ListVector(34226)] = 191;
            currentKeywords[ProcessStream.ListVector(34171)] = 192;
            currentKeywords[ProcessStream.ListVector(34184)] = 193;
            currentKeywords[ProcessStream.ListVector(34250)] = 194;
            currentKeywords[ProcessStream.ListVector(34207)] = 195;
            currentKeywords[ProcessStream.ListVector(34239)] = 196;
            currentKeywords[ProcessStream.ListVector(33283)] = 197;
            currentKeywords[ProcessStream.ListVector(34263)] = 198;
            currentKeywords[ProcessStream.ListVector(34335)] = 199;
            currentKeywords[ProcessStream.ListVector(34280)] = 200;
            currentKeywords[ProcessStream.ListVector(34293)] = 201;
            currentKeywords[ProcessStream.ListVector(34316)] = 202;
            currentKeywords[ProcessStream.ListVector(34403)] = 203;
            currentKeywords[ProcessStream.ListVector(34348)] = 204;
            currentKeywords[ProcessStream.ListVector(34361)] = 205;
            currentKeywords[ProcessStream.ListVector(34384)] = 206;
            currentKeywords[ProcessStream.ListVector(33636)] = 207;
            currentKeywords[ProcessStream.ListVector(34416)] = 208;
            currentKeywords[ProcessStream.ListVector(34484)] = 209;
            currentKeywords[ProcessStream.ListVector(34429)] = 210;
            currentKeywords[ProcessStream.ListVector(34442)] = 211;
            currentKeywords[ProcessStream.ListVector(34497)] = 212;
            currentKeywords[ProcessStream.ListVector(34465)] = 213;
            currentKeywords[ProcessStream.ListVector(33498)] = 214;
            currentKeywords[ProcessStream.ListVector(33318)] = 215;
            currentKeywords[ProcessStream.ListVector(34578)] = 216;
            currentKeywords[ProcessStream.ListVector(34523)] = 217;
            currentKeywords[ProcessStream.ListVector(34536)] = 218;
            currentKeywords[ProcessStream.ListVector(34559)] = 219;
            currentKeywords[ProcessStream.ListVector(34591)] = 220;
            currentKeywords[ProcessStream.ListVector(33543)] = 221;
            // Last entry, with code 222 for argument 34604, the same pair nextVersion ends with.
            // Outside the differences traced at codes 13 and 140 and at the repeated keys, both
            // tables give a string the same code.
            currentKeywords[ProcessStream.ListVector(34604)] = 222;
        }
    }
}
