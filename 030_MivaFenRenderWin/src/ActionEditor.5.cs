/*
 * Builds two static lookup tables that map strings returned by TextFile.OrderCondition to whole
 * numbers from 0 to 222. DisposeBuilder fills variableInitialized and RegisterAssistant fills
 * urlCollection. Each method creates a fresh Dictionary<string, int> and then makes 223 indexer
 * assignments in a fixed order. Both methods pass the same sequence of numbers and values, so the
 * two tables end up with equal contents whenever OrderCondition returns the same string for the
 * same number. Indexer assignment overwrites, so an argument that repeats keeps only its last
 * value. Neither table gets its entries from this file until its own method has run.
 */
namespace MivaFen.Render.Win
{
    internal partial class ActionEditor : MivaFen.Render.Win.EditorToken
    {

        /// <summary>
        /// Rebuilds the variableInitialized table from scratch. The method only fills a dictionary
        /// and releases nothing. It takes no input and returns nothing; its only effect is the new
        /// object stored in the static field. The 223 assignments run in order, and that order
        /// matters only for repeated arguments, where the later line decides the stored value.
        /// After a run, looking up the string for an argument gives the number on its last
        /// assignment line, and looking up any other string finds nothing.
        /// </summary>
        private static void DisposeBuilder()
        {
            // A new dictionary replaces whatever the field held, rather than clearing it. Code
            // that kept a reference to the earlier instance keeps seeing the old contents, and
            // calling the method twice does not double any entries. The default string comparer is
            // ordinal and case-sensitive, so a lookup key must match the returned text exactly.
            // Keys that differ only in letter case are separate entries.
            ActionEditor.variableInitialized = new System.Collections.Generic.Dictionary<string, int>();
            // Every key is the string OrderCondition returns for the given number, and the value
            // is a literal rather than a count of lines. Value 0 belongs to the first entry. With
            // TryGetValue, a miss also sets the out value to 0, so the returned bool must be
            // checked to tell a miss from this entry. If OrderCondition ever returned null here,
            // the Dictionary indexer would throw ArgumentNullException and leave the table partly
            // filled.
            ActionEditor.variableInitialized[TextFile.OrderCondition(30031)] = 0;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30042)] = 1;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30055)] = 2;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30072)] = 3;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30093)] = 4;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30106)] = 5;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30121)] = 6;
            // This is the first argument that breaks the ascending run: 30895 sits between 30121
            // and 30161 but still gets value 7. The values follow line order, not the size of the
            // argument. Sorting these lines by argument would therefore change which number each
            // string maps to.
            ActionEditor.variableInitialized[TextFile.OrderCondition(30895)] = 7;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30161)] = 8;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30180)] = 9;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30201)] = 10;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30218)] = 11;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30227)] = 12;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30238)] = 13;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30251)] = 14;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30264)] = 15;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30275)] = 16;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30284)] = 17;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30291)] = 18;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30298)] = 19;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30309)] = 20;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30318)] = 21;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30327)] = 22;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30334)] = 23;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30345)] = 24;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30356)] = 25;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30365)] = 26;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30376)] = 27;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30395)] = 28;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30404)] = 29;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30415)] = 30;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30430)] = 31;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30447)] = 32;
            // From here to value 55 the arguments rise in steps of three (30452, 30455, … 30518)
            // while the values rise by one. Only the pairing on each line is stored. The step
            // between arguments has no effect on the table.
            ActionEditor.variableInitialized[TextFile.OrderCondition(30452)] = 33;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30455)] = 34;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30458)] = 35;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30461)] = 36;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30464)] = 37;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30467)] = 38;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30470)] = 39;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30473)] = 40;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30476)] = 41;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30479)] = 42;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30482)] = 43;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30485)] = 44;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30488)] = 45;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30491)] = 46;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30494)] = 47;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30497)] = 48;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30500)] = 49;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30503)] = 50;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30506)] = 51;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30509)] = 52;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30512)] = 53;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30515)] = 54;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30518)] = 55;
            // Argument 29961 is smaller than every argument above it, yet it maps to 56. Lookups
            // do not depend on argument order, only on the text OrderCondition produces for 29961.
            ActionEditor.variableInitialized[TextFile.OrderCondition(29961)] = 56;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30521)] = 57;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30524)] = 58;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30527)] = 59;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30550)] = 60;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30569)] = 61;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30594)] = 62;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30617)] = 63;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31317)] = 64;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30657)] = 65;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30660)] = 66;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29970)] = 67;
            // The smallest argument in the method, 28759, maps to 68. Entries like this one show
            // that no numeric range check on the argument can tell whether a key belongs to the
            // table.
            ActionEditor.variableInitialized[TextFile.OrderCondition(28759)] = 68;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30663)] = 69;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30666)] = 70;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29157)] = 71;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29979)] = 72;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30669)] = 73;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30672)] = 74;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30675)] = 75;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29967)] = 76;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29964)] = 77;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30678)] = 78;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30681)] = 79;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30684)] = 80;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30687)] = 81;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30690)] = 82;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30693)] = 83;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30696)] = 84;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30699)] = 85;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29973)] = 86;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30702)] = 87;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30705)] = 88;
            ActionEditor.variableInitialized[TextFile.OrderCondition(29976)] = 89;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30708)] = 90;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30711)] = 91;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30730)] = 92;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30737)] = 93;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30758)] = 94;
            // This is the first of seven lines that pass 31129; the others set values 97, 109,
            // 111, 112, 117 and 125. Each assignment overwrites the one before it, so the value 95
            // stored here lasts only until the next repeat two lines below.
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 95;
            // The largest argument in the method, 37103, maps to 96.
            ActionEditor.variableInitialized[TextFile.OrderCondition(37103)] = 96;
            // Second use of 31129. If OrderCondition returns the same string for the same number,
            // this replaces the 95 set two lines earlier with 97. The entry count does not grow,
            // because no new key is added.
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 97;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31142)] = 98;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30850)] = 99;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31171)] = 100;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31252)] = 101;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31049)] = 102;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31062)] = 103;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31339)] = 104;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31269)] = 105;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32363)] = 106;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30970)] = 107;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31571)] = 108;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 109;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32476)] = 110;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 111;
            // Two overwrites of 31129 in a row: value 111 from the line above lasts only until
            // this line stores 112. No lookup can ever return 111, because nothing reads the table
            // between these two lines.
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 112;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30638)] = 113;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30140)] = 114;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30918)] = 115;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31196)] = 116;
            // Sixth use of 31129, storing 117. One more assignment remains, at value 125.
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 117;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31036)] = 118;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31504)] = 119;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31360)] = 120;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31724)] = 121;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32828)] = 122;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30997)] = 123;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31649)] = 124;
            // Last use of 31129, so its entry keeps 125. Worked example: a lookup of
            // OrderCondition(31129)'s string after the method returns gives 125. No key ends with
            // 95, 97, 109, 111, 112 or 117. Code that expects those six numbers to be reachable
            // through this table would never see them.
            ActionEditor.variableInitialized[TextFile.OrderCondition(31129)] = 125;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32941)] = 126;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32457)] = 127;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30779)] = 128;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30800)] = 129;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30809)] = 130;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30878)] = 131;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30843)] = 132;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31829)] = 133;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30863)] = 134;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31414)] = 135;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32005)] = 136;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31522)] = 137;
            ActionEditor.variableInitialized[TextFile.OrderCondition(30943)] = 138;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31698)] = 139;
            // Argument 30238 was already used at value 13. This line overwrites it with 140, so 13
            // is also left with no key. Counting both repeated arguments, 223 assignments use 216
            // distinct numbers. The table therefore holds at most 216 entries, and fewer if two
            // different numbers produce the same string.
            ActionEditor.variableInitialized[TextFile.OrderCondition(30238)] = 140;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31922)] = 141;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31371)] = 142;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31848)] = 143;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31765)] = 144;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31899)] = 145;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31978)] = 146;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31328)] = 147;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31719)] = 148;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31110)] = 149;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31081)] = 150;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31440)] = 151;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31675)] = 152;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31576)] = 153;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31223)] = 154;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31795)] = 155;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31750)] = 156;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31872)] = 157;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31292)] = 158;
            // Values keep rising by one per line through this stretch, while the arguments jump
            // around between 31292 and 32256. Appending a new entry at the end with value 223
            // would leave all existing pairings as they are.
            ActionEditor.variableInitialized[TextFile.OrderCondition(32079)] = 159;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32024)] = 160;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32037)] = 161;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32103)] = 162;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32060)] = 163;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32092)] = 164;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31517)] = 165;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32116)] = 166;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32188)] = 167;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32133)] = 168;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32146)] = 169;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32169)] = 170;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32256)] = 171;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32201)] = 172;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32214)] = 173;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32237)] = 174;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31743)] = 175;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32269)] = 176;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32337)] = 177;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32282)] = 178;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32295)] = 179;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32350)] = 180;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32318)] = 181;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31961)] = 182;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31558)] = 183;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32431)] = 184;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32376)] = 185;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32389)] = 186;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32412)] = 187;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32444)] = 188;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31784)] = 189;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31654)] = 190;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32544)] = 191;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32489)] = 192;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32502)] = 193;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32568)] = 194;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32525)] = 195;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32557)] = 196;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31601)] = 197;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32581)] = 198;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32653)] = 199;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32598)] = 200;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32611)] = 201;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32634)] = 202;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32721)] = 203;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32666)] = 204;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32679)] = 205;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32702)] = 206;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31954)] = 207;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32734)] = 208;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32802)] = 209;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32747)] = 210;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32760)] = 211;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32815)] = 212;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32783)] = 213;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31816)] = 214;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31636)] = 215;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32896)] = 216;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32841)] = 217;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32854)] = 218;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32877)] = 219;
            ActionEditor.variableInitialized[TextFile.OrderCondition(32909)] = 220;
            ActionEditor.variableInitialized[TextFile.OrderCondition(31861)] = 221;
            // Final assignment, value 222, the highest value in the table. Any code that sizes an
            // array or range from these values needs room for 0 through 222, even though seven of
            // those numbers end up without a key.
            ActionEditor.variableInitialized[TextFile.OrderCondition(32922)] = 222;
        }
        
        /// <summary>
        /// Rebuilds urlCollection. It follows the same steps as DisposeBuilder and uses the same
        /// arguments and values line for line. The two methods share no state: each writes only its
        /// own static field, and either can run without the other. A change to one list is not
        /// carried over to the other, so the two tables differ as soon as only one method is
        /// edited.
        /// </summary>
        private static void RegisterAssistant()
        {
            // As in DisposeBuilder, the field gets a new dictionary with the default ordinal
            // comparer before any entry is added. References to the previous instance keep its old
            // contents.
            ActionEditor.urlCollection = new System.Collections.Generic.Dictionary<string, int>();
            // First key, value 0. A TryGetValue miss also sets the out value to 0, so callers must
            // use the returned bool to tell a miss from this entry.
            ActionEditor.urlCollection[TextFile.OrderCondition(30031)] = 0;
            ActionEditor.urlCollection[TextFile.OrderCondition(30042)] = 1;
            ActionEditor.urlCollection[TextFile.OrderCondition(30055)] = 2;
            ActionEditor.urlCollection[TextFile.OrderCondition(30072)] = 3;
            ActionEditor.urlCollection[TextFile.OrderCondition(30093)] = 4;
            ActionEditor.urlCollection[TextFile.OrderCondition(30106)] = 5;
            ActionEditor.urlCollection[TextFile.OrderCondition(30121)] = 6;
            // Same out-of-order argument, 30895, as in the other table, again paired with 7. The
            // values here also follow line order, so the lines must not be sorted by argument.
            ActionEditor.urlCollection[TextFile.OrderCondition(30895)] = 7;
            ActionEditor.urlCollection[TextFile.OrderCondition(30161)] = 8;
            ActionEditor.urlCollection[TextFile.OrderCondition(30180)] = 9;
            ActionEditor.urlCollection[TextFile.OrderCondition(30201)] = 10;
            ActionEditor.urlCollection[TextFile.OrderCondition(30218)] = 11;
            ActionEditor.urlCollection[TextFile.OrderCondition(30227)] = 12;
            ActionEditor.urlCollection[TextFile.OrderCondition(30238)] = 13;
            ActionEditor.urlCollection[TextFile.OrderCondition(30251)] = 14;
            ActionEditor.urlCollection[TextFile.OrderCondition(30264)] = 15;
            ActionEditor.urlCollection[TextFile.OrderCondition(30275)] = 16;
            ActionEditor.urlCollection[TextFile.OrderCondition(30284)] = 17;
            ActionEditor.urlCollection[TextFile.OrderCondition(30291)] = 18;
            ActionEditor.urlCollection[TextFile.OrderCondition(30298)] = 19;
            ActionEditor.urlCollection[TextFile.OrderCondition(30309)] = 20;
            ActionEditor.urlCollection[TextFile.OrderCondition(30318)] = 21;
            ActionEditor.urlCollection[TextFile.OrderCondition(30327)] = 22;
            ActionEditor.urlCollection[TextFile.OrderCondition(30334)] = 23;
            ActionEditor.urlCollection[TextFile.OrderCondition(30345)] = 24;
            ActionEditor.urlCollection[TextFile.OrderCondition(30356)] = 25;
            ActionEditor.urlCollection[TextFile.OrderCondition(30365)] = 26;
            ActionEditor.urlCollection[TextFile.OrderCondition(30376)] = 27;
            ActionEditor.urlCollection[TextFile.OrderCondition(30395)] = 28;
            ActionEditor.urlCollection[TextFile.OrderCondition(30404)] = 29;
            ActionEditor.urlCollection[TextFile.OrderCondition(30415)] = 30;
            ActionEditor.urlCollection[TextFile.OrderCondition(30430)] = 31;
            ActionEditor.urlCollection[TextFile.OrderCondition(30447)] = 32;
            ActionEditor.urlCollection[TextFile.OrderCondition(30452)] = 33;
            ActionEditor.urlCollection[TextFile.OrderCondition(30455)] = 34;
            ActionEditor.urlCollection[TextFile.OrderCondition(30458)] = 35;
            ActionEditor.urlCollection[TextFile.OrderCondition(30461)] = 36;
            ActionEditor.urlCollection[TextFile.OrderCondition(30464)] = 37;
            ActionEditor.urlCollection[TextFile.OrderCondition(30467)] = 38;
            ActionEditor.urlCollection[TextFile.OrderCondition(30470)] = 39;
            ActionEditor.urlCollection[TextFile.OrderCondition(30473)] = 40;
            ActionEditor.urlCollection[TextFile.OrderCondition(30476)] = 41;
            ActionEditor.urlCollection[TextFile.OrderCondition(30479)] = 42;
            ActionEditor.urlCollection[TextFile.OrderCondition(30482)] = 43;
            ActionEditor.urlCollection[TextFile.OrderCondition(30485)] = 44;
            ActionEditor.urlCollection[TextFile.OrderCondition(30488)] = 45;
            ActionEditor.urlCollection[TextFile.OrderCondition(30491)] = 46;
            ActionEditor.urlCollection[TextFile.OrderCondition(30494)] = 47;
            ActionEditor.urlCollection[TextFile.OrderCondition(30497)] = 48;
            ActionEditor.urlCollection[TextFile.OrderCondition(30500)] = 49;
            ActionEditor.urlCollection[TextFile.OrderCondition(30503)] = 50;
            ActionEditor.urlCollection[TextFile.OrderCondition(30506)] = 51;
            ActionEditor.urlCollection[TextFile.OrderCondition(30509)] = 52;
            ActionEditor.urlCollection[TextFile.OrderCondition(30512)] = 53;
            ActionEditor.urlCollection[TextFile.OrderCondition(30515)] = 54;
            ActionEditor.urlCollection[TextFile.OrderCondition(30518)] = 55;
            // Argument 29961 again maps to 56. Like the rest of this method, the key comes from
            // OrderCondition's output, not from the number's position among the arguments.
            ActionEditor.urlCollection[TextFile.OrderCondition(29961)] = 56;
            ActionEditor.urlCollection[TextFile.OrderCondition(30521)] = 57;
            ActionEditor.urlCollection[TextFile.OrderCondition(30524)] = 58;
            ActionEditor.urlCollection[TextFile.OrderCondition(30527)] = 59;
            ActionEditor.urlCollection[TextFile.OrderCondition(30550)] = 60;
            ActionEditor.urlCollection[TextFile.OrderCondition(30569)] = 61;
            ActionEditor.urlCollection[TextFile.OrderCondition(30594)] = 62;
            ActionEditor.urlCollection[TextFile.OrderCondition(30617)] = 63;
            ActionEditor.urlCollection[TextFile.OrderCondition(31317)] = 64;
            ActionEditor.urlCollection[TextFile.OrderCondition(30657)] = 65;
            ActionEditor.urlCollection[TextFile.OrderCondition(30660)] = 66;
            ActionEditor.urlCollection[TextFile.OrderCondition(29970)] = 67;
            ActionEditor.urlCollection[TextFile.OrderCondition(28759)] = 68;
            ActionEditor.urlCollection[TextFile.OrderCondition(30663)] = 69;
            ActionEditor.urlCollection[TextFile.OrderCondition(30666)] = 70;
            ActionEditor.urlCollection[TextFile.OrderCondition(29157)] = 71;
            ActionEditor.urlCollection[TextFile.OrderCondition(29979)] = 72;
            ActionEditor.urlCollection[TextFile.OrderCondition(30669)] = 73;
            ActionEditor.urlCollection[TextFile.OrderCondition(30672)] = 74;
            ActionEditor.urlCollection[TextFile.OrderCondition(30675)] = 75;
            ActionEditor.urlCollection[TextFile.OrderCondition(29967)] = 76;
            ActionEditor.urlCollection[TextFile.OrderCondition(29964)] = 77;
            ActionEditor.urlCollection[TextFile.OrderCondition(30678)] = 78;
            ActionEditor.urlCollection[TextFile.OrderCondition(30681)] = 79;
            ActionEditor.urlCollection[TextFile.OrderCondition(30684)] = 80;
            ActionEditor.urlCollection[TextFile.OrderCondition(30687)] = 81;
            ActionEditor.urlCollection[TextFile.OrderCondition(30690)] = 82;
            ActionEditor.urlCollection[TextFile.OrderCondition(30693)] = 83;
            ActionEditor.urlCollection[TextFile.OrderCondition(30696)] = 84;
            ActionEditor.urlCollection[TextFile.OrderCondition(30699)] = 85;
            ActionEditor.urlCollection[TextFile.OrderCondition(29973)] = 86;
            ActionEditor.urlCollection[TextFile.OrderCondition(30702)] = 87;
            ActionEditor.urlCollection[TextFile.OrderCondition(30705)] = 88;
            ActionEditor.urlCollection[TextFile.OrderCondition(29976)] = 89;
            ActionEditor.urlCollection[TextFile.OrderCondition(30708)] = 90;
            ActionEditor.urlCollection[TextFile.OrderCondition(30711)] = 91;
            ActionEditor.urlCollection[TextFile.OrderCondition(30730)] = 92;
            ActionEditor.urlCollection[TextFile.OrderCondition(30737)] = 93;
            ActionEditor.urlCollection[TextFile.OrderCondition(30758)] = 94;
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 95;
            ActionEditor.urlCollection[TextFile.OrderCondition(37103)] = 96;
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 97;
            ActionEditor.urlCollection[TextFile.OrderCondition(31142)] = 98;
            ActionEditor.urlCollection[TextFile.OrderCondition(30850)] = 99;
            ActionEditor.urlCollection[TextFile.OrderCondition(31171)] = 100;
            ActionEditor.urlCollection[TextFile.OrderCondition(31252)] = 101;
            ActionEditor.urlCollection[TextFile.OrderCondition(31049)] = 102;
            ActionEditor.urlCollection[TextFile.OrderCondition(31062)] = 103;
            ActionEditor.urlCollection[TextFile.OrderCondition(31339)] = 104;
            ActionEditor.urlCollection[TextFile.OrderCondition(31269)] = 105;
            ActionEditor.urlCollection[TextFile.OrderCondition(32363)] = 106;
            ActionEditor.urlCollection[TextFile.OrderCondition(30970)] = 107;
            ActionEditor.urlCollection[TextFile.OrderCondition(31571)] = 108;
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 109;
            ActionEditor.urlCollection[TextFile.OrderCondition(32476)] = 110;
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 111;
            // Two back-to-back overwrites of the same key: 111 from the previous line gives way to
            // 112, and 112 is itself replaced later.
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 112;
            ActionEditor.urlCollection[TextFile.OrderCondition(30638)] = 113;
            ActionEditor.urlCollection[TextFile.OrderCondition(30140)] = 114;
            ActionEditor.urlCollection[TextFile.OrderCondition(30918)] = 115;
            ActionEditor.urlCollection[TextFile.OrderCondition(31196)] = 116;
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 117;
            ActionEditor.urlCollection[TextFile.OrderCondition(31036)] = 118;
            ActionEditor.urlCollection[TextFile.OrderCondition(31504)] = 119;
            ActionEditor.urlCollection[TextFile.OrderCondition(31360)] = 120;
            ActionEditor.urlCollection[TextFile.OrderCondition(31724)] = 121;
            ActionEditor.urlCollection[TextFile.OrderCondition(32828)] = 122;
            ActionEditor.urlCollection[TextFile.OrderCondition(30997)] = 123;
            ActionEditor.urlCollection[TextFile.OrderCondition(31649)] = 124;
            // Final assignment for 31129 in this table, so its lookup yields 125, matching
            // variableInitialized. Worked trace: 95 → 97 → 109 → 111 → 112 → 117 → 125, with only
            // the last value kept.
            ActionEditor.urlCollection[TextFile.OrderCondition(31129)] = 125;
            ActionEditor.urlCollection[TextFile.OrderCondition(32941)] = 126;
            ActionEditor.urlCollection[TextFile.OrderCondition(32457)] = 127;
            ActionEditor.urlCollection[TextFile.OrderCondition(30779)] = 128;
            ActionEditor.urlCollection[TextFile.OrderCondition(30800)] = 129;
            ActionEditor.urlCollection[TextFile.OrderCondition(30809)] = 130;
            ActionEditor.urlCollection[TextFile.OrderCondition(30878)] = 131;
            ActionEditor.urlCollection[TextFile.OrderCondition(30843)] = 132;
            ActionEditor.urlCollection[TextFile.OrderCondition(31829)] = 133;
            ActionEditor.urlCollection[TextFile.OrderCondition(30863)] = 134;
            ActionEditor.urlCollection[TextFile.OrderCondition(31414)] = 135;
            ActionEditor.urlCollection[TextFile.OrderCondition(32005)] = 136;
            ActionEditor.urlCollection[TextFile.OrderCondition(31522)] = 137;
            ActionEditor.urlCollection[TextFile.OrderCondition(30943)] = 138;
            ActionEditor.urlCollection[TextFile.OrderCondition(31698)] = 139;
            // Repeat of 30238, first set to 13, now overwritten with 140. As in the other method,
            // this leaves at most 216 entries and no key for 13.
            ActionEditor.urlCollection[TextFile.OrderCondition(30238)] = 140;
            ActionEditor.urlCollection[TextFile.OrderCondition(31922)] = 141;
            ActionEditor.urlCollection[TextFile.OrderCondition(31371)] = 142;
            ActionEditor.urlCollection[TextFile.OrderCondition(31848)] = 143;
            ActionEditor.urlCollection[TextFile.OrderCondition(31765)] = 144;
            ActionEditor.urlCollection[TextFile.OrderCondition(31899)] = 145;
            ActionEditor.urlCollection[TextFile.OrderCondition(31978)] = 146;
            ActionEditor.urlCollection[TextFile.OrderCondition(31328)] = 147;
            ActionEditor.urlCollection[TextFile.OrderCondition(31719)] = 148;
            ActionEditor.urlCollection[TextFile.OrderCondition(31110)] = 149;
            ActionEditor.urlCollection[TextFile.OrderCondition(31081)] = 150;
            ActionEditor.urlCollection[TextFile.OrderCondition(31440)] = 151;
            ActionEditor.urlCollection[TextFile.OrderCondition(31675)] = 152;
            ActionEditor.urlCollection[TextFile.OrderCondition(31576)] = 153;
            ActionEditor.urlCollection[TextFile.OrderCondition(31223)] = 154;
            ActionEditor.urlCollection[TextFile.OrderCondition(31795)] = 155;
            ActionEditor.urlCollection[TextFile.OrderCondition(31750)] = 156;
            ActionEditor.urlCollection[TextFile.OrderCondition(31872)] = 157;
            ActionEditor.urlCollection[TextFile.OrderCondition(31292)] = 158;
            ActionEditor.urlCollection[TextFile.OrderCondition(32079)] = 159;
            ActionEditor.urlCollection[TextFile.OrderCondition(32024)] = 160;
            ActionEditor.urlCollection[TextFile.OrderCondition(32037)] = 161;
            ActionEditor.urlCollection[TextFile.OrderCondition(32103)] = 162;
            ActionEditor.urlCollection[TextFile.OrderCondition(32060)] = 163;
            ActionEditor.urlCollection[TextFile.OrderCondition(32092)] = 164;
            ActionEditor.urlCollection[TextFile.OrderCondition(31517)] = 165;
            ActionEditor.urlCollection[TextFile.OrderCondition(32116)] = 166;
            ActionEditor.urlCollection[TextFile.OrderCondition(32188)] = 167;
            ActionEditor.urlCollection[TextFile.OrderCondition(32133)] = 168;
            ActionEditor.urlCollection[TextFile.OrderCondition(32146)] = 169;
            ActionEditor.urlCollection[TextFile.OrderCondition(32169)] = 170;
            ActionEditor.urlCollection[TextFile.OrderCondition(32256)] = 171;
            ActionEditor.urlCollection[TextFile.OrderCondition(32201)] = 172;
            ActionEditor.urlCollection[TextFile.OrderCondition(32214)] = 173;
            ActionEditor.urlCollection[TextFile.OrderCondition(32237)] = 174;
            ActionEditor.urlCollection[TextFile.OrderCondition(31743)] = 175;
            ActionEditor.urlCollection[TextFile.OrderCondition(32269)] = 176;
            ActionEditor.urlCollection[TextFile.OrderCondition(32337)] = 177;
            ActionEditor.urlCollection[TextFile.OrderCondition(32282)] = 178;
            ActionEditor.urlCollection[TextFile.OrderCondition(32295)] = 179;
            ActionEditor.urlCollection[TextFile.OrderCondition(32350)] = 180;
            ActionEditor.urlCollection[TextFile.OrderCondition(32318)] = 181;
            ActionEditor.urlCollection[TextFile.OrderCondition(31961)] = 182;
            ActionEditor.urlCollection[TextFile.OrderCondition(31558)] = 183;
            ActionEditor.urlCollection[TextFile.OrderCondition(32431)] = 184;
            ActionEditor.urlCollection[TextFile.OrderCondition(32376)] = 185;
            ActionEditor.urlCollection[TextFile.OrderCondition(32389)] = 186;
            ActionEditor.urlCollection[TextFile.OrderCondition(32412)] = 187;
            ActionEditor.urlCollection[TextFile.OrderCondition(32444)] = 188;
            ActionEditor.urlCollection[TextFile.OrderCondition(31784)] = 189;
            ActionEditor.urlCollection[TextFile.OrderCondition(31654)] = 190;
            ActionEditor.urlCollection[TextFile.OrderCondition(32544)] = 191;
            ActionEditor.urlCollection[TextFile.OrderCondition(32489)] = 192;
            ActionEditor.urlCollection[TextFile.OrderCondition(32502)] = 193;
            ActionEditor.urlCollection[TextFile.OrderCondition(32568)] = 194;
            ActionEditor.urlCollection[TextFile.OrderCondition(32525)] = 195;
            ActionEditor.urlCollection[TextFile.OrderCondition(32557)] = 196;
            ActionEditor.urlCollection[TextFile.OrderCondition(31601)] = 197;
            ActionEditor.urlCollection[TextFile.OrderCondition(32581)] = 198;
            ActionEditor.urlCollection[TextFile.OrderCondition(32653)] = 199;
            ActionEditor.urlCollection[TextFile.OrderCondition(32598)] = 200;
            ActionEditor.urlCollection[TextFile.OrderCondition(32611)] = 201;
            ActionEditor.urlCollection[TextFile.OrderCondition(32634)] = 202;
            ActionEditor.urlCollection[TextFile.OrderCondition(32721)] = 203;
            ActionEditor.urlCollection[TextFile.OrderCondition(32666)] = 204;
            ActionEditor.urlCollection[TextFile.OrderCondition(32679)] = 205;
            ActionEditor.urlCollection[TextFile.OrderCondition(32702)] = 206;
            ActionEditor.urlCollection[TextFile.OrderCondition(31954)] = 207;
            ActionEditor.urlCollection[TextFile.OrderCondition(32734)] = 208;
            ActionEditor.urlCollection[TextFile.OrderCondition(32802)] = 209;
            ActionEditor.urlCollection[TextFile.OrderCondition(32747)] = 210;
            ActionEditor.urlCollection[TextFile.OrderCondition(32760)] = 211;
            ActionEditor.urlCollection[TextFile.OrderCondition(32815)] = 212;
            ActionEditor.urlCollection[TextFile.OrderCondition(32783)] = 213;
            ActionEditor.urlCollection[TextFile.OrderCondition(31816)] = 214;
            ActionEditor.urlCollection[TextFile.OrderCondition(31636)] = 215;
            ActionEditor.urlCollection[TextFile.OrderCondition(32896)] = 216;
            ActionEditor.urlCollection[TextFile.OrderCondition(32841)] = 217;
            ActionEditor.urlCollection[TextFile.OrderCondition(32854)] = 218;
            ActionEditor.urlCollection[TextFile.OrderCondition(32877)] = 219;
            ActionEditor.urlCollection[TextFile.OrderCondition(32909)] = 220;
            ActionEditor.urlCollection[TextFile.OrderCondition(31861)] = 221;
            // Last entry, value 222. After this line urlCollection is complete. Its count matches
            // variableInitialized whenever both methods have run and OrderCondition returned the
            // same strings for the same numbers.
            ActionEditor.urlCollection[TextFile.OrderCondition(32922)] = 222;
        }
    }
}
