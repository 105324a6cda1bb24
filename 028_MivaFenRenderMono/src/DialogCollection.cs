/*
 * Builds two static lookup tables, keywordsList and childUri, and sets two starting values on each
 * new DialogCollection. Each table maps the string that PaneStack.CloneDirectory returns for an
 * int argument to a number from 0 through 222, and the number is given by list position. Each
 * static builder first stores a new Dictionary in its field and then fills it with indexer writes.
 * Calling a builder again therefore drops the old table and rebuilds it. The two builders pass the
 * same arguments in the same order with the same numbers, but they write to separate dictionaries,
 * so a change to one table leaves the other alone. The constructor does not call either builder.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Takes no arguments and is internal, so instances can be created only inside this
        /// assembly. It assigns fixed values to childFont and CheckFunction and does nothing else.
        /// Creating an object does not fill or reset keywordsList or childUri; both tables stay as
        /// the static builders last left them.
        /// </summary>
        internal DialogCollection()
        {
            childFont = 2048;
            CheckFunction = 256;
        }

        /// <summary>
        /// Rebuilds keywordsList from scratch. It is static and, with no modifier, private, so it
        /// works on the field shared by every instance and can be called only from code inside
        /// DialogCollection, including its other partial parts. Each of its 223 writes pairs a
        /// CloneDirectory result with that write's position in the list, from 0 through 222.
        /// </summary>
        static void DisposeResource()
        {
            // A new dictionary replaces the old one instead of the old one being cleared. Anyone
            // still holding a reference to the previous table keeps seeing its old contents; only
            // reads that go through keywordsList after this line see the new one. The dictionary
            // uses the default string comparer, which is ordinal and case-sensitive, so a lookup
            // key must match the returned string exactly, character for character.
            keywordsList = new Dictionary<string, int>();
            // Numbers start at 0 and rise by one per write. Reading keywordsList[key] for a string
            // that is not in the table throws KeyNotFoundException, and TryGetValue returns false
            // instead. If CloneDirectory returned null, this indexer write would throw
            // ArgumentNullException, and the table would keep only the entries written before that
            // point.
            keywordsList[PaneStack.CloneDirectory(29100)] = 0;
            keywordsList[PaneStack.CloneDirectory(29111)] = 1;
            keywordsList[PaneStack.CloneDirectory(29124)] = 2;
            keywordsList[PaneStack.CloneDirectory(29141)] = 3;
            keywordsList[PaneStack.CloneDirectory(29162)] = 4;
            keywordsList[PaneStack.CloneDirectory(29175)] = 5;
            keywordsList[PaneStack.CloneDirectory(29190)] = 6;
            // Argument 29991 sits out of numeric order between 29190 and 29230, yet it gets 7
            // because numbers follow line position, not argument size. Moving, inserting or
            // deleting a line here shifts the number of every later key.
            keywordsList[PaneStack.CloneDirectory(29991)] = 7;
            keywordsList[PaneStack.CloneDirectory(29230)] = 8;
            keywordsList[PaneStack.CloneDirectory(29249)] = 9;
            keywordsList[PaneStack.CloneDirectory(29270)] = 10;
            keywordsList[PaneStack.CloneDirectory(29287)] = 11;
            keywordsList[PaneStack.CloneDirectory(29296)] = 12;
            keywordsList[PaneStack.CloneDirectory(29307)] = 13;
            keywordsList[PaneStack.CloneDirectory(29320)] = 14;
            keywordsList[PaneStack.CloneDirectory(29333)] = 15;
            keywordsList[PaneStack.CloneDirectory(29344)] = 16;
            keywordsList[PaneStack.CloneDirectory(29353)] = 17;
            keywordsList[PaneStack.CloneDirectory(29360)] = 18;
            keywordsList[PaneStack.CloneDirectory(29367)] = 19;
            keywordsList[PaneStack.CloneDirectory(29378)] = 20;
            keywordsList[PaneStack.CloneDirectory(29387)] = 21;
            keywordsList[PaneStack.CloneDirectory(29396)] = 22;
            keywordsList[PaneStack.CloneDirectory(29403)] = 23;
            keywordsList[PaneStack.CloneDirectory(29414)] = 24;
            keywordsList[PaneStack.CloneDirectory(29425)] = 25;
            keywordsList[PaneStack.CloneDirectory(29434)] = 26;
            keywordsList[PaneStack.CloneDirectory(29445)] = 27;
            keywordsList[PaneStack.CloneDirectory(29464)] = 28;
            keywordsList[PaneStack.CloneDirectory(29473)] = 29;
            keywordsList[PaneStack.CloneDirectory(29484)] = 30;
            keywordsList[PaneStack.CloneDirectory(29499)] = 31;
            keywordsList[PaneStack.CloneDirectory(29516)] = 32;
            // From here through number 59 the arguments rise in steps of 3, from 29521 to 29599.
            // For example, number 40 uses 29521 + 3 × 7 = 29542, which matches the write two lines
            // below.
            keywordsList[PaneStack.CloneDirectory(29521)] = 33;
            keywordsList[PaneStack.CloneDirectory(29524)] = 34;
            keywordsList[PaneStack.CloneDirectory(29527)] = 35;
            keywordsList[PaneStack.CloneDirectory(29530)] = 36;
            keywordsList[PaneStack.CloneDirectory(29533)] = 37;
            keywordsList[PaneStack.CloneDirectory(29536)] = 38;
            keywordsList[PaneStack.CloneDirectory(29539)] = 39;
            keywordsList[PaneStack.CloneDirectory(29542)] = 40;
            keywordsList[PaneStack.CloneDirectory(29545)] = 41;
            keywordsList[PaneStack.CloneDirectory(29548)] = 42;
            keywordsList[PaneStack.CloneDirectory(29551)] = 43;
            keywordsList[PaneStack.CloneDirectory(29554)] = 44;
            keywordsList[PaneStack.CloneDirectory(29557)] = 45;
            keywordsList[PaneStack.CloneDirectory(29560)] = 46;
            keywordsList[PaneStack.CloneDirectory(29563)] = 47;
            keywordsList[PaneStack.CloneDirectory(29566)] = 48;
            keywordsList[PaneStack.CloneDirectory(29569)] = 49;
            keywordsList[PaneStack.CloneDirectory(29572)] = 50;
            keywordsList[PaneStack.CloneDirectory(29575)] = 51;
            keywordsList[PaneStack.CloneDirectory(29578)] = 52;
            keywordsList[PaneStack.CloneDirectory(29581)] = 53;
            keywordsList[PaneStack.CloneDirectory(29584)] = 54;
            keywordsList[PaneStack.CloneDirectory(29587)] = 55;
            keywordsList[PaneStack.CloneDirectory(29590)] = 56;
            keywordsList[PaneStack.CloneDirectory(29593)] = 57;
            keywordsList[PaneStack.CloneDirectory(29596)] = 58;
            keywordsList[PaneStack.CloneDirectory(29599)] = 59;
            // The step-3 run ended at 59. From here the arguments follow no fixed stride (29622,
            // 29641, 29666, 29689), so each key has to be read from its own call and cannot be
            // worked out from its neighbour.
            keywordsList[PaneStack.CloneDirectory(29622)] = 60;
            keywordsList[PaneStack.CloneDirectory(29641)] = 61;
            keywordsList[PaneStack.CloneDirectory(29666)] = 62;
            keywordsList[PaneStack.CloneDirectory(29689)] = 63;
            // Argument 30413 maps to 64 even though it lies outside the range of the arguments
            // around it. This shows again that the arguments are not sorted and that a key's
            // number comes only from its place in the list.
            keywordsList[PaneStack.CloneDirectory(30413)] = 64;
            // A second step-3 run covers numbers 65 through 91. For example, number 80 uses 29729
            // + 3 × 15 = 29774, and number 91 ends the run at 29729 + 3 × 26 = 29807.
            keywordsList[PaneStack.CloneDirectory(29729)] = 65;
            keywordsList[PaneStack.CloneDirectory(29732)] = 66;
            keywordsList[PaneStack.CloneDirectory(29735)] = 67;
            keywordsList[PaneStack.CloneDirectory(29738)] = 68;
            keywordsList[PaneStack.CloneDirectory(29741)] = 69;
            keywordsList[PaneStack.CloneDirectory(29744)] = 70;
            keywordsList[PaneStack.CloneDirectory(29747)] = 71;
            keywordsList[PaneStack.CloneDirectory(29750)] = 72;
            keywordsList[PaneStack.CloneDirectory(29753)] = 73;
            keywordsList[PaneStack.CloneDirectory(29756)] = 74;
            keywordsList[PaneStack.CloneDirectory(29759)] = 75;
            keywordsList[PaneStack.CloneDirectory(29762)] = 76;
            keywordsList[PaneStack.CloneDirectory(29765)] = 77;
            keywordsList[PaneStack.CloneDirectory(29768)] = 78;
            keywordsList[PaneStack.CloneDirectory(29771)] = 79;
            keywordsList[PaneStack.CloneDirectory(29774)] = 80;
            keywordsList[PaneStack.CloneDirectory(29777)] = 81;
            keywordsList[PaneStack.CloneDirectory(29780)] = 82;
            keywordsList[PaneStack.CloneDirectory(29783)] = 83;
            keywordsList[PaneStack.CloneDirectory(29786)] = 84;
            keywordsList[PaneStack.CloneDirectory(29789)] = 85;
            keywordsList[PaneStack.CloneDirectory(29792)] = 86;
            keywordsList[PaneStack.CloneDirectory(29795)] = 87;
            keywordsList[PaneStack.CloneDirectory(29798)] = 88;
            keywordsList[PaneStack.CloneDirectory(29801)] = 89;
            keywordsList[PaneStack.CloneDirectory(29804)] = 90;
            keywordsList[PaneStack.CloneDirectory(29807)] = 91;
            keywordsList[PaneStack.CloneDirectory(29826)] = 92;
            keywordsList[PaneStack.CloneDirectory(29833)] = 93;
            keywordsList[PaneStack.CloneDirectory(29854)] = 94;
            // Argument 30225 is passed here and again for numbers 97, 109, 111, 112, 117 and 125.
            // Writing through the indexer, unlike calling Add, never throws on a repeated key; it
            // replaces the stored number. If these seven calls return equal strings, that key ends
            // at 125, the last write, and the table holds fewer than 223 keys.
            keywordsList[PaneStack.CloneDirectory(30225)] = 95;
            keywordsList[PaneStack.CloneDirectory(36199)] = 96;
            keywordsList[PaneStack.CloneDirectory(30225)] = 97;
            keywordsList[PaneStack.CloneDirectory(30238)] = 98;
            keywordsList[PaneStack.CloneDirectory(29946)] = 99;
            keywordsList[PaneStack.CloneDirectory(30267)] = 100;
            keywordsList[PaneStack.CloneDirectory(30348)] = 101;
            keywordsList[PaneStack.CloneDirectory(30145)] = 102;
            keywordsList[PaneStack.CloneDirectory(30158)] = 103;
            keywordsList[PaneStack.CloneDirectory(30435)] = 104;
            keywordsList[PaneStack.CloneDirectory(30365)] = 105;
            keywordsList[PaneStack.CloneDirectory(31459)] = 106;
            keywordsList[PaneStack.CloneDirectory(30066)] = 107;
            keywordsList[PaneStack.CloneDirectory(30667)] = 108;
            keywordsList[PaneStack.CloneDirectory(30225)] = 109;
            keywordsList[PaneStack.CloneDirectory(31572)] = 110;
            keywordsList[PaneStack.CloneDirectory(30225)] = 111;
            keywordsList[PaneStack.CloneDirectory(30225)] = 112;
            keywordsList[PaneStack.CloneDirectory(29710)] = 113;
            keywordsList[PaneStack.CloneDirectory(29209)] = 114;
            keywordsList[PaneStack.CloneDirectory(30014)] = 115;
            keywordsList[PaneStack.CloneDirectory(30292)] = 116;
            keywordsList[PaneStack.CloneDirectory(30225)] = 117;
            keywordsList[PaneStack.CloneDirectory(30132)] = 118;
            keywordsList[PaneStack.CloneDirectory(30600)] = 119;
            keywordsList[PaneStack.CloneDirectory(30456)] = 120;
            keywordsList[PaneStack.CloneDirectory(30820)] = 121;
            keywordsList[PaneStack.CloneDirectory(31924)] = 122;
            keywordsList[PaneStack.CloneDirectory(30093)] = 123;
            keywordsList[PaneStack.CloneDirectory(30745)] = 124;
            keywordsList[PaneStack.CloneDirectory(30225)] = 125;
            keywordsList[PaneStack.CloneDirectory(32037)] = 126;
            keywordsList[PaneStack.CloneDirectory(31553)] = 127;
            keywordsList[PaneStack.CloneDirectory(29875)] = 128;
            keywordsList[PaneStack.CloneDirectory(29896)] = 129;
            keywordsList[PaneStack.CloneDirectory(29905)] = 130;
            keywordsList[PaneStack.CloneDirectory(29974)] = 131;
            keywordsList[PaneStack.CloneDirectory(29939)] = 132;
            keywordsList[PaneStack.CloneDirectory(30925)] = 133;
            keywordsList[PaneStack.CloneDirectory(29959)] = 134;
            keywordsList[PaneStack.CloneDirectory(30510)] = 135;
            keywordsList[PaneStack.CloneDirectory(31101)] = 136;
            keywordsList[PaneStack.CloneDirectory(30618)] = 137;
            keywordsList[PaneStack.CloneDirectory(30039)] = 138;
            keywordsList[PaneStack.CloneDirectory(30794)] = 139;
            // Argument 29307 was also passed for number 13. Under the same rule that later writes
            // replace earlier ones, a repeated string keeps 140, because this write runs later.
            keywordsList[PaneStack.CloneDirectory(29307)] = 140;
            keywordsList[PaneStack.CloneDirectory(31018)] = 141;
            keywordsList[PaneStack.CloneDirectory(30467)] = 142;
            keywordsList[PaneStack.CloneDirectory(30944)] = 143;
            keywordsList[PaneStack.CloneDirectory(30861)] = 144;
            keywordsList[PaneStack.CloneDirectory(30995)] = 145;
            keywordsList[PaneStack.CloneDirectory(31074)] = 146;
            keywordsList[PaneStack.CloneDirectory(30424)] = 147;
            keywordsList[PaneStack.CloneDirectory(30815)] = 148;
            keywordsList[PaneStack.CloneDirectory(30206)] = 149;
            keywordsList[PaneStack.CloneDirectory(30177)] = 150;
            keywordsList[PaneStack.CloneDirectory(30536)] = 151;
            keywordsList[PaneStack.CloneDirectory(30771)] = 152;
            keywordsList[PaneStack.CloneDirectory(30672)] = 153;
            keywordsList[PaneStack.CloneDirectory(30319)] = 154;
            keywordsList[PaneStack.CloneDirectory(30891)] = 155;
            keywordsList[PaneStack.CloneDirectory(30846)] = 156;
            keywordsList[PaneStack.CloneDirectory(30968)] = 157;
            keywordsList[PaneStack.CloneDirectory(30388)] = 158;
            keywordsList[PaneStack.CloneDirectory(31175)] = 159;
            keywordsList[PaneStack.CloneDirectory(31120)] = 160;
            keywordsList[PaneStack.CloneDirectory(31133)] = 161;
            keywordsList[PaneStack.CloneDirectory(31199)] = 162;
            keywordsList[PaneStack.CloneDirectory(31156)] = 163;
            keywordsList[PaneStack.CloneDirectory(31188)] = 164;
            keywordsList[PaneStack.CloneDirectory(30613)] = 165;
            keywordsList[PaneStack.CloneDirectory(31212)] = 166;
            keywordsList[PaneStack.CloneDirectory(31284)] = 167;
            keywordsList[PaneStack.CloneDirectory(31229)] = 168;
            keywordsList[PaneStack.CloneDirectory(31242)] = 169;
            keywordsList[PaneStack.CloneDirectory(31265)] = 170;
            keywordsList[PaneStack.CloneDirectory(31352)] = 171;
            keywordsList[PaneStack.CloneDirectory(31297)] = 172;
            keywordsList[PaneStack.CloneDirectory(31310)] = 173;
            keywordsList[PaneStack.CloneDirectory(31333)] = 174;
            keywordsList[PaneStack.CloneDirectory(30839)] = 175;
            keywordsList[PaneStack.CloneDirectory(31365)] = 176;
            keywordsList[PaneStack.CloneDirectory(31433)] = 177;
            keywordsList[PaneStack.CloneDirectory(31378)] = 178;
            keywordsList[PaneStack.CloneDirectory(31391)] = 179;
            keywordsList[PaneStack.CloneDirectory(31446)] = 180;
            keywordsList[PaneStack.CloneDirectory(31414)] = 181;
            keywordsList[PaneStack.CloneDirectory(31057)] = 182;
            keywordsList[PaneStack.CloneDirectory(30654)] = 183;
            keywordsList[PaneStack.CloneDirectory(31527)] = 184;
            keywordsList[PaneStack.CloneDirectory(31472)] = 185;
            keywordsList[PaneStack.CloneDirectory(31485)] = 186;
            keywordsList[PaneStack.CloneDirectory(31508)] = 187;
            keywordsList[PaneStack.CloneDirectory(31540)] = 188;
            keywordsList[PaneStack.CloneDirectory(30880)] = 189;
            keywordsList[PaneStack.CloneDirectory(30750)] = 190;
            keywordsList[PaneStack.CloneDirectory(31640)] = 191;
            keywordsList[PaneStack.CloneDirectory(31585)] = 192;
            keywordsList[PaneStack.CloneDirectory(31598)] = 193;
            keywordsList[PaneStack.CloneDirectory(31664)] = 194;
            keywordsList[PaneStack.CloneDirectory(31621)] = 195;
            keywordsList[PaneStack.CloneDirectory(31653)] = 196;
            keywordsList[PaneStack.CloneDirectory(30697)] = 197;
            keywordsList[PaneStack.CloneDirectory(31677)] = 198;
            keywordsList[PaneStack.CloneDirectory(31749)] = 199;
            keywordsList[PaneStack.CloneDirectory(31694)] = 200;
            keywordsList[PaneStack.CloneDirectory(31707)] = 201;
            keywordsList[PaneStack.CloneDirectory(31730)] = 202;
            keywordsList[PaneStack.CloneDirectory(31817)] = 203;
            keywordsList[PaneStack.CloneDirectory(31762)] = 204;
            keywordsList[PaneStack.CloneDirectory(31775)] = 205;
            keywordsList[PaneStack.CloneDirectory(31798)] = 206;
            keywordsList[PaneStack.CloneDirectory(31050)] = 207;
            keywordsList[PaneStack.CloneDirectory(31830)] = 208;
            keywordsList[PaneStack.CloneDirectory(31898)] = 209;
            keywordsList[PaneStack.CloneDirectory(31843)] = 210;
            keywordsList[PaneStack.CloneDirectory(31856)] = 211;
            keywordsList[PaneStack.CloneDirectory(31911)] = 212;
            keywordsList[PaneStack.CloneDirectory(31879)] = 213;
            keywordsList[PaneStack.CloneDirectory(30912)] = 214;
            keywordsList[PaneStack.CloneDirectory(30732)] = 215;
            keywordsList[PaneStack.CloneDirectory(31992)] = 216;
            keywordsList[PaneStack.CloneDirectory(31937)] = 217;
            keywordsList[PaneStack.CloneDirectory(31950)] = 218;
            keywordsList[PaneStack.CloneDirectory(31973)] = 219;
            keywordsList[PaneStack.CloneDirectory(32005)] = 220;
            keywordsList[PaneStack.CloneDirectory(30957)] = 221;
            // This write sets the highest number, 222. A key added after it with 223 keeps the
            // numbers consecutive. A key inserted with a number that is already used is still
            // accepted, because Dictionary requires unique keys but not unique values, so two
            // strings would then map to the same number.
            keywordsList[PaneStack.CloneDirectory(32018)] = 222;
        }

        /// <summary>
        /// Builds childUri in the same way that keywordsList is built. It stores a fresh
        /// Dictionary, then makes 223 indexer writes that pair each CloneDirectory result with its
        /// list position, 0 through 222. The arguments and numbers match the other builder line for
        /// line. Neither builder calls the other, so each table is filled only when its own method
        /// runs.
        /// </summary>
        static void DisconnectBookmark()
        {
            // Storing a new instance means that a second call resets childUri completely and drops
            // whatever the previous dictionary held. keywordsList is a different object and is
            // left as it was.
            childUri = new Dictionary<string, int>();
            // Keys are compared ordinally and case-sensitively, as in the other table. Two
            // returned strings that differ only in letter case become two separate keys with
            // different numbers.
            childUri[PaneStack.CloneDirectory(29100)] = 0;
            childUri[PaneStack.CloneDirectory(29111)] = 1;
            childUri[PaneStack.CloneDirectory(29124)] = 2;
            childUri[PaneStack.CloneDirectory(29141)] = 3;
            childUri[PaneStack.CloneDirectory(29162)] = 4;
            childUri[PaneStack.CloneDirectory(29175)] = 5;
            childUri[PaneStack.CloneDirectory(29190)] = 6;
            // Argument 29991 again sits between 29190 and 29230 and gets 7. Keeping both tables in
            // step for a given string requires the same line order in both builders, because
            // numbers come from position.
            childUri[PaneStack.CloneDirectory(29991)] = 7;
            childUri[PaneStack.CloneDirectory(29230)] = 8;
            childUri[PaneStack.CloneDirectory(29249)] = 9;
            childUri[PaneStack.CloneDirectory(29270)] = 10;
            childUri[PaneStack.CloneDirectory(29287)] = 11;
            childUri[PaneStack.CloneDirectory(29296)] = 12;
            childUri[PaneStack.CloneDirectory(29307)] = 13;
            childUri[PaneStack.CloneDirectory(29320)] = 14;
            childUri[PaneStack.CloneDirectory(29333)] = 15;
            childUri[PaneStack.CloneDirectory(29344)] = 16;
            childUri[PaneStack.CloneDirectory(29353)] = 17;
            childUri[PaneStack.CloneDirectory(29360)] = 18;
            childUri[PaneStack.CloneDirectory(29367)] = 19;
            childUri[PaneStack.CloneDirectory(29378)] = 20;
            childUri[PaneStack.CloneDirectory(29387)] = 21;
            childUri[PaneStack.CloneDirectory(29396)] = 22;
            childUri[PaneStack.CloneDirectory(29403)] = 23;
            childUri[PaneStack.CloneDirectory(29414)] = 24;
            childUri[PaneStack.CloneDirectory(29425)] = 25;
            childUri[PaneStack.CloneDirectory(29434)] = 26;
            childUri[PaneStack.CloneDirectory(29445)] = 27;
            childUri[PaneStack.CloneDirectory(29464)] = 28;
            childUri[PaneStack.CloneDirectory(29473)] = 29;
            childUri[PaneStack.CloneDirectory(29484)] = 30;
            childUri[PaneStack.CloneDirectory(29499)] = 31;
            childUri[PaneStack.CloneDirectory(29516)] = 32;
            // Numbers 33 through 59 again come from arguments 29521 to 29599 in steps of 3. For
            // example, number 50 uses 29521 + 3 × 17 = 29572.
            childUri[PaneStack.CloneDirectory(29521)] = 33;
            childUri[PaneStack.CloneDirectory(29524)] = 34;
            childUri[PaneStack.CloneDirectory(29527)] = 35;
            childUri[PaneStack.CloneDirectory(29530)] = 36;
            childUri[PaneStack.CloneDirectory(29533)] = 37;
            childUri[PaneStack.CloneDirectory(29536)] = 38;
            childUri[PaneStack.CloneDirectory(29539)] = 39;
            childUri[PaneStack.CloneDirectory(29542)] = 40;
            childUri[PaneStack.CloneDirectory(29545)] = 41;
            childUri[PaneStack.CloneDirectory(29548)] = 42;
            childUri[PaneStack.CloneDirectory(29551)] = 43;
            childUri[PaneStack.CloneDirectory(29554)] = 44;
            childUri[PaneStack.CloneDirectory(29557)] = 45;
            childUri[PaneStack.CloneDirectory(29560)] = 46;
            childUri[PaneStack.CloneDirectory(29563)] = 47;
            childUri[PaneStack.CloneDirectory(29566)] = 48;
            childUri[PaneStack.CloneDirectory(29569)] = 49;
            childUri[PaneStack.CloneDirectory(29572)] = 50;
            childUri[PaneStack.CloneDirectory(29575)] = 51;
            childUri[PaneStack.CloneDirectory(29578)] = 52;
            childUri[PaneStack.CloneDirectory(29581)] = 53;
            childUri[PaneStack.CloneDirectory(29584)] = 54;
            childUri[PaneStack.CloneDirectory(29587)] = 55;
            childUri[PaneStack.CloneDirectory(29590)] = 56;
            childUri[PaneStack.CloneDirectory(29593)] = 57;
            childUri[PaneStack.CloneDirectory(29596)] = 58;
            childUri[PaneStack.CloneDirectory(29599)] = 59;
            childUri[PaneStack.CloneDirectory(29622)] = 60;
            childUri[PaneStack.CloneDirectory(29641)] = 61;
            childUri[PaneStack.CloneDirectory(29666)] = 62;
            childUri[PaneStack.CloneDirectory(29689)] = 63;
            childUri[PaneStack.CloneDirectory(30413)] = 64;
            // Numbers 65 through 91 again use a stride of 3 starting at 29729. For example, number
            // 70 uses 29729 + 3 × 5 = 29744.
            childUri[PaneStack.CloneDirectory(29729)] = 65;
            childUri[PaneStack.CloneDirectory(29732)] = 66;
            childUri[PaneStack.CloneDirectory(29735)] = 67;
            childUri[PaneStack.CloneDirectory(29738)] = 68;
            childUri[PaneStack.CloneDirectory(29741)] = 69;
            childUri[PaneStack.CloneDirectory(29744)] = 70;
            childUri[PaneStack.CloneDirectory(29747)] = 71;
            childUri[PaneStack.CloneDirectory(29750)] = 72;
            childUri[PaneStack.CloneDirectory(29753)] = 73;
            childUri[PaneStack.CloneDirectory(29756)] = 74;
            childUri[PaneStack.CloneDirectory(29759)] = 75;
            childUri[PaneStack.CloneDirectory(29762)] = 76;
            childUri[PaneStack.CloneDirectory(29765)] = 77;
            childUri[PaneStack.CloneDirectory(29768)] = 78;
            childUri[PaneStack.CloneDirectory(29771)] = 79;
            childUri[PaneStack.CloneDirectory(29774)] = 80;
            childUri[PaneStack.CloneDirectory(29777)] = 81;
            childUri[PaneStack.CloneDirectory(29780)] = 82;
            childUri[PaneStack.CloneDirectory(29783)] = 83;
            childUri[PaneStack.CloneDirectory(29786)] = 84;
            childUri[PaneStack.CloneDirectory(29789)] = 85;
            childUri[PaneStack.CloneDirectory(29792)] = 86;
            childUri[PaneStack.CloneDirectory(29795)] = 87;
            childUri[PaneStack.CloneDirectory(29798)] = 88;
            childUri[PaneStack.CloneDirectory(29801)] = 89;
            childUri[PaneStack.CloneDirectory(29804)] = 90;
            childUri[PaneStack.CloneDirectory(29807)] = 91;
            childUri[PaneStack.CloneDirectory(29826)] = 92;
            childUri[PaneStack.CloneDirectory(29833)] = 93;
            childUri[PaneStack.CloneDirectory(29854)] = 94;
            // Argument 30225 repeats here for the same seven numbers. Each later indexer write
            // replaces the number stored for an equal key. Tracing the writes in order (95, 97,
            // 109, 111, 112, 117, 125) leaves 125 if every call returns the same string.
            childUri[PaneStack.CloneDirectory(30225)] = 95;
            childUri[PaneStack.CloneDirectory(36199)] = 96;
            childUri[PaneStack.CloneDirectory(30225)] = 97;
            childUri[PaneStack.CloneDirectory(30238)] = 98;
            childUri[PaneStack.CloneDirectory(29946)] = 99;
            childUri[PaneStack.CloneDirectory(30267)] = 100;
            childUri[PaneStack.CloneDirectory(30348)] = 101;
            childUri[PaneStack.CloneDirectory(30145)] = 102;
            childUri[PaneStack.CloneDirectory(30158)] = 103;
            childUri[PaneStack.CloneDirectory(30435)] = 104;
            childUri[PaneStack.CloneDirectory(30365)] = 105;
            childUri[PaneStack.CloneDirectory(31459)] = 106;
            childUri[PaneStack.CloneDirectory(30066)] = 107;
            childUri[PaneStack.CloneDirectory(30667)] = 108;
            childUri[PaneStack.CloneDirectory(30225)] = 109;
            childUri[PaneStack.CloneDirectory(31572)] = 110;
            childUri[PaneStack.CloneDirectory(30225)] = 111;
            childUri[PaneStack.CloneDirectory(30225)] = 112;
            childUri[PaneStack.CloneDirectory(29710)] = 113;
            childUri[PaneStack.CloneDirectory(29209)] = 114;
            childUri[PaneStack.CloneDirectory(30014)] = 115;
            childUri[PaneStack.CloneDirectory(30292)] = 116;
            childUri[PaneStack.CloneDirectory(30225)] = 117;
            childUri[PaneStack.CloneDirectory(30132)] = 118;
            childUri[PaneStack.CloneDirectory(30600)] = 119;
            childUri[PaneStack.CloneDirectory(30456)] = 120;
            childUri[PaneStack.CloneDirectory(30820)] = 121;
            childUri[PaneStack.CloneDirectory(31924)] = 122;
            childUri[PaneStack.CloneDirectory(30093)] = 123;
            childUri[PaneStack.CloneDirectory(30745)] = 124;
            childUri[PaneStack.CloneDirectory(30225)] = 125;
            childUri[PaneStack.CloneDirectory(32037)] = 126;
            childUri[PaneStack.CloneDirectory(31553)] = 127;
            childUri[PaneStack.CloneDirectory(29875)] = 128;
            childUri[PaneStack.CloneDirectory(29896)] = 129;
            childUri[PaneStack.CloneDirectory(29905)] = 130;
            childUri[PaneStack.CloneDirectory(29974)] = 131;
            childUri[PaneStack.CloneDirectory(29939)] = 132;
            childUri[PaneStack.CloneDirectory(30925)] = 133;
            childUri[PaneStack.CloneDirectory(29959)] = 134;
            childUri[PaneStack.CloneDirectory(30510)] = 135;
            childUri[PaneStack.CloneDirectory(31101)] = 136;
            childUri[PaneStack.CloneDirectory(30618)] = 137;
            childUri[PaneStack.CloneDirectory(30039)] = 138;
            childUri[PaneStack.CloneDirectory(30794)] = 139;
            // Argument 29307 repeats here after number 13, and the later write, 140, is the one
            // that stays for an equal key.
            childUri[PaneStack.CloneDirectory(29307)] = 140;
            childUri[PaneStack.CloneDirectory(31018)] = 141;
            childUri[PaneStack.CloneDirectory(30467)] = 142;
            childUri[PaneStack.CloneDirectory(30944)] = 143;
            childUri[PaneStack.CloneDirectory(30861)] = 144;
            childUri[PaneStack.CloneDirectory(30995)] = 145;
            childUri[PaneStack.CloneDirectory(31074)] = 146;
            childUri[PaneStack.CloneDirectory(30424)] = 147;
            childUri[PaneStack.CloneDirectory(30815)] = 148;
            childUri[PaneStack.CloneDirectory(30206)] = 149;
            childUri[PaneStack.CloneDirectory(30177)] = 150;
            childUri[PaneStack.CloneDirectory(30536)] = 151;
            childUri[PaneStack.CloneDirectory(30771)] = 152;
            childUri[PaneStack.CloneDirectory(30672)] = 153;
            childUri[PaneStack.CloneDirectory(30319)] = 154;
            childUri[PaneStack.CloneDirectory(30891)] = 155;
            childUri[PaneStack.CloneDirectory(30846)] = 156;
            childUri[PaneStack.CloneDirectory(30968)] = 157;
            childUri[PaneStack.CloneDirectory(30388)] = 158;
            childUri[PaneStack.CloneDirectory(31175)] = 159;
            childUri[PaneStack.CloneDirectory(31120)] = 160;
            childUri[PaneStack.CloneDirectory(31133)] = 161;
            childUri[PaneStack.CloneDirectory(31199)] = 162;
            childUri[PaneStack.CloneDirectory(31156)] = 163;
            childUri[PaneStack.CloneDirectory(31188)] = 164;
            childUri[PaneStack.CloneDirectory(30613)] = 165;
            childUri[PaneStack.CloneDirectory(31212)] = 166;
            childUri[PaneStack.CloneDirectory(31284)] = 167;
            childUri[PaneStack.CloneDirectory(31229)] = 168;
            childUri[PaneStack.CloneDirectory(31242)] = 169;
            childUri[PaneStack.CloneDirectory(31265)] = 170;
            childUri[PaneStack.CloneDirectory(31352)] = 171;
            childUri[PaneStack.CloneDirectory(31297)] = 172;
            childUri[PaneStack.CloneDirectory(31310)] = 173;
            childUri[PaneStack.CloneDirectory(31333)] = 174;
            childUri[PaneStack.CloneDirectory(30839)] = 175;
            childUri[PaneStack.CloneDirectory(31365)] = 176;
            childUri[PaneStack.CloneDirectory(31433)] = 177;
            childUri[PaneStack.CloneDirectory(31378)] = 178;
            childUri[PaneStack.CloneDirectory(31391)] = 179;
            childUri[PaneStack.CloneDirectory(31446)] = 180;
            childUri[PaneStack.CloneDirectory(31414)] = 181;
            childUri[PaneStack.CloneDirectory(31057)] = 182;
            childUri[PaneStack.CloneDirectory(30654)] = 183;
            childUri[PaneStack.CloneDirectory(31527)] = 184;
            childUri[PaneStack.CloneDirectory(31472)] = 185;
            childUri[PaneStack.CloneDirectory(31485)] = 186;
            childUri[PaneStack.CloneDirectory(31508)] = 187;
            childUri[PaneStack.CloneDirectory(31540)] = 188;
            childUri[PaneStack.CloneDirectory(30880)] = 189;
            childUri[PaneStack.CloneDirectory(30750)] = 190;
            childUri[PaneStack.CloneDirectory(31640)] = 191;
            childUri[PaneStack.CloneDirectory(31585)] = 192;
            childUri[PaneStack.CloneDirectory(31598)] = 193;
            childUri[PaneStack.CloneDirectory(31664)] = 194;
            childUri[PaneStack.CloneDirectory(31621)] = 195;
            childUri[PaneStack.CloneDirectory(31653)] = 196;
            childUri[PaneStack.CloneDirectory(30697)] = 197;
            childUri[PaneStack.CloneDirectory(31677)] = 198;
            childUri[PaneStack.CloneDirectory(31749)] = 199;
            childUri[PaneStack.CloneDirectory(31694)] = 200;
            childUri[PaneStack.CloneDirectory(31707)] = 201;
            childUri[PaneStack.CloneDirectory(31730)] = 202;
            childUri[PaneStack.CloneDirectory(31817)] = 203;
            childUri[PaneStack.CloneDirectory(31762)] = 204;
            childUri[PaneStack.CloneDirectory(31775)] = 205;
            childUri[PaneStack.CloneDirectory(31798)] = 206;
            childUri[PaneStack.CloneDirectory(31050)] = 207;
            childUri[PaneStack.CloneDirectory(31830)] = 208;
            childUri[PaneStack.CloneDirectory(31898)] = 209;
            childUri[PaneStack.CloneDirectory(31843)] = 210;
            childUri[PaneStack.CloneDirectory(31856)] = 211;
            childUri[PaneStack.CloneDirectory(31911)] = 212;
            childUri[PaneStack.CloneDirectory(31879)] = 213;
            childUri[PaneStack.CloneDirectory(30912)] = 214;
            childUri[PaneStack.CloneDirectory(30732)] = 215;
            childUri[PaneStack.CloneDirectory(31992)] = 216;
            childUri[PaneStack.CloneDirectory(31937)] = 217;
            childUri[PaneStack.CloneDirectory(31950)] = 218;
            childUri[PaneStack.CloneDirectory(31973)] = 219;
            childUri[PaneStack.CloneDirectory(32005)] = 220;
            childUri[PaneStack.CloneDirectory(30957)] = 221;
            // Final write, number 222. Any change to the list here has to be repeated in the other
            // builder if the two tables are to keep the same pairs, because nothing in this code
            // copies one table into the other.
            childUri[PaneStack.CloneDirectory(32018)] = 222;
        }
    }
}
