/*
 * Builds two static lookup tables that map strings to small integer codes, each string being
 * whatever DomainResolver.SearchEditor returns for a number. GenerateView fills activeAddress and
 * LoadImage fills childOptions. Each creates a fresh Dictionary<string, int>, stores it in its
 * field at once, then makes 223 indexer assignments whose values run from 0 to 222 in source
 * order. The two methods pass the same argument sequence except for the entry that receives 140.
 * Neither method reads the other's table, so they can be called in either order, and calling
 * either one again rebuilds its table from scratch.
 */
using System.Collections.Generic;

namespace SeldaZo
{  
    internal partial class ControlProvider : AddinScope
    {        
        /// <summary>
        /// Replaces activeAddress with a newly built table on every call rather than clearing the
        /// old one, so code that still holds the previous reference keeps seeing the previous
        /// entries. Each string ends up mapped to the position of the last line that assigned it,
        /// counting from 0 for the first line to 222 for the last.
        /// </summary>
        static void GenerateView ()
        {
            // The field is assigned before any entry is added. While the calls below run, and
            // after any of them throws, activeAddress therefore points at an incomplete
            // dictionary; a null key, for example, makes the indexer throw ArgumentNullException
            // at that line and stops the fill there. Keys use the default string comparer, so
            // lookups must match the returned strings exactly, with case-sensitive ordinal
            // comparison.
            activeAddress = new Dictionary<string, int> ();
            // Each line calls SearchEditor exactly once, in source order, and uses the result as a
            // key. Unlike Add, the indexer setter adds a missing key or silently overwrites an
            // existing one, so a repeated key never throws and simply keeps the value from its
            // latest line. Values start at 0 here and rise by one per line.
            activeAddress [DomainResolver.SearchEditor (31891)] = 0;
            activeAddress [DomainResolver.SearchEditor (31902)] = 1;
            activeAddress [DomainResolver.SearchEditor (31915)] = 2;
            activeAddress [DomainResolver.SearchEditor (31932)] = 3;
            activeAddress [DomainResolver.SearchEditor (31953)] = 4;
            activeAddress [DomainResolver.SearchEditor (31966)] = 5;
            activeAddress [DomainResolver.SearchEditor (31981)] = 6;
            activeAddress [DomainResolver.SearchEditor (32770)] = 7;
            activeAddress [DomainResolver.SearchEditor (32021)] = 8;
            activeAddress [DomainResolver.SearchEditor (32040)] = 9;
            activeAddress [DomainResolver.SearchEditor (32061)] = 10;
            activeAddress [DomainResolver.SearchEditor (32078)] = 11;
            activeAddress [DomainResolver.SearchEditor (32087)] = 12;
            activeAddress [DomainResolver.SearchEditor (32098)] = 13;
            activeAddress [DomainResolver.SearchEditor (32111)] = 14;
            activeAddress [DomainResolver.SearchEditor (32124)] = 15;
            activeAddress [DomainResolver.SearchEditor (32135)] = 16;
            activeAddress [DomainResolver.SearchEditor (32144)] = 17;
            activeAddress [DomainResolver.SearchEditor (32151)] = 18;
            activeAddress [DomainResolver.SearchEditor (32158)] = 19;
            activeAddress [DomainResolver.SearchEditor (32169)] = 20;
            activeAddress [DomainResolver.SearchEditor (32178)] = 21;
            activeAddress [DomainResolver.SearchEditor (32187)] = 22;
            activeAddress [DomainResolver.SearchEditor (32194)] = 23;
            activeAddress [DomainResolver.SearchEditor (32205)] = 24;
            activeAddress [DomainResolver.SearchEditor (32216)] = 25;
            activeAddress [DomainResolver.SearchEditor (32225)] = 26;
            activeAddress [DomainResolver.SearchEditor (32236)] = 27;
            activeAddress [DomainResolver.SearchEditor (32255)] = 28;
            activeAddress [DomainResolver.SearchEditor (32264)] = 29;
            activeAddress [DomainResolver.SearchEditor (32275)] = 30;
            activeAddress [DomainResolver.SearchEditor (32290)] = 31;
            activeAddress [DomainResolver.SearchEditor (32307)] = 32;
            // From here up to value 59, most arguments step by three while the values step by one,
            // so the spacing of the arguments has no bearing on the codes stored.
            activeAddress [DomainResolver.SearchEditor (32312)] = 33;
            activeAddress [DomainResolver.SearchEditor (32315)] = 34;
            activeAddress [DomainResolver.SearchEditor (32318)] = 35;
            activeAddress [DomainResolver.SearchEditor (32321)] = 36;
            activeAddress [DomainResolver.SearchEditor (32324)] = 37;
            activeAddress [DomainResolver.SearchEditor (32327)] = 38;
            activeAddress [DomainResolver.SearchEditor (32330)] = 39;
            // The arguments are not in rising order. This entry and the one for 54 pass much
            // smaller numbers than their neighbours, and later entries jump back and forth. The
            // value, not the argument, carries the ordering, so reordering these lines by argument
            // would change which string gets which code.
            activeAddress [DomainResolver.SearchEditor (166)] = 40;
            activeAddress [DomainResolver.SearchEditor (32333)] = 41;
            activeAddress [DomainResolver.SearchEditor (32336)] = 42;
            activeAddress [DomainResolver.SearchEditor (32339)] = 43;
            activeAddress [DomainResolver.SearchEditor (32342)] = 44;
            activeAddress [DomainResolver.SearchEditor (32345)] = 45;
            activeAddress [DomainResolver.SearchEditor (32348)] = 46;
            activeAddress [DomainResolver.SearchEditor (32351)] = 47;
            activeAddress [DomainResolver.SearchEditor (32354)] = 48;
            activeAddress [DomainResolver.SearchEditor (32357)] = 49;
            activeAddress [DomainResolver.SearchEditor (32360)] = 50;
            activeAddress [DomainResolver.SearchEditor (32363)] = 51;
            activeAddress [DomainResolver.SearchEditor (32366)] = 52;
            activeAddress [DomainResolver.SearchEditor (32369)] = 53;
            activeAddress [DomainResolver.SearchEditor (163)] = 54;
            activeAddress [DomainResolver.SearchEditor (32372)] = 55;
            activeAddress [DomainResolver.SearchEditor (32375)] = 56;
            activeAddress [DomainResolver.SearchEditor (32378)] = 57;
            activeAddress [DomainResolver.SearchEditor (32381)] = 58;
            activeAddress [DomainResolver.SearchEditor (32384)] = 59;
            activeAddress [DomainResolver.SearchEditor (32407)] = 60;
            activeAddress [DomainResolver.SearchEditor (32426)] = 61;
            activeAddress [DomainResolver.SearchEditor (32451)] = 62;
            activeAddress [DomainResolver.SearchEditor (32474)] = 63;
            // 33192 breaks the rising run of arguments around it. As with every line here, the
            // code stored is decided by the line's place in the sequence alone.
            activeAddress [DomainResolver.SearchEditor (33192)] = 64;
            activeAddress [DomainResolver.SearchEditor (32514)] = 65;
            activeAddress [DomainResolver.SearchEditor (32517)] = 66;
            activeAddress [DomainResolver.SearchEditor (32520)] = 67;
            activeAddress [DomainResolver.SearchEditor (30634)] = 68;
            activeAddress [DomainResolver.SearchEditor (32523)] = 69;
            activeAddress [DomainResolver.SearchEditor (32526)] = 70;
            activeAddress [DomainResolver.SearchEditor (31032)] = 71;
            activeAddress [DomainResolver.SearchEditor (32529)] = 72;
            activeAddress [DomainResolver.SearchEditor (32532)] = 73;
            activeAddress [DomainResolver.SearchEditor (32535)] = 74;
            activeAddress [DomainResolver.SearchEditor (32538)] = 75;
            activeAddress [DomainResolver.SearchEditor (32541)] = 76;
            activeAddress [DomainResolver.SearchEditor (32544)] = 77;
            activeAddress [DomainResolver.SearchEditor (32547)] = 78;
            activeAddress [DomainResolver.SearchEditor (32550)] = 79;
            activeAddress [DomainResolver.SearchEditor (32553)] = 80;
            activeAddress [DomainResolver.SearchEditor (32556)] = 81;
            activeAddress [DomainResolver.SearchEditor (32559)] = 82;
            activeAddress [DomainResolver.SearchEditor (32562)] = 83;
            activeAddress [DomainResolver.SearchEditor (32565)] = 84;
            activeAddress [DomainResolver.SearchEditor (32568)] = 85;
            activeAddress [DomainResolver.SearchEditor (32571)] = 86;
            activeAddress [DomainResolver.SearchEditor (32574)] = 87;
            activeAddress [DomainResolver.SearchEditor (32577)] = 88;
            activeAddress [DomainResolver.SearchEditor (32580)] = 89;
            activeAddress [DomainResolver.SearchEditor (32583)] = 90;
            activeAddress [DomainResolver.SearchEditor (32586)] = 91;
            activeAddress [DomainResolver.SearchEditor (32605)] = 92;
            activeAddress [DomainResolver.SearchEditor (32612)] = 93;
            activeAddress [DomainResolver.SearchEditor (32633)] = 94;
            // Argument 33004 is passed here and again for values 97, 109, 111, 112, 117 and 125.
            // If SearchEditor returns equal strings for equal arguments, each later line
            // overwrites the earlier one. Traced through: the key is set to 95 here, then 97, 109,
            // 111, 112 and 117, and finally 125. The remaining values are each written by only one
            // line, so after the method ends no key holds any of them.
            activeAddress [DomainResolver.SearchEditor (33004)] = 95;
            // 38978 is the largest argument in either method. Nothing here checks or limits the
            // numbers passed to SearchEditor.
            activeAddress [DomainResolver.SearchEditor (38978)] = 96;
            // Second use of 33004. Under the overwrite rule above, the 95 stored two lines earlier
            // becomes 97 here.
            activeAddress [DomainResolver.SearchEditor (33004)] = 97;
            activeAddress [DomainResolver.SearchEditor (33017)] = 98;
            activeAddress [DomainResolver.SearchEditor (32725)] = 99;
            activeAddress [DomainResolver.SearchEditor (33046)] = 100;
            activeAddress [DomainResolver.SearchEditor (33127)] = 101;
            activeAddress [DomainResolver.SearchEditor (32924)] = 102;
            activeAddress [DomainResolver.SearchEditor (32937)] = 103;
            activeAddress [DomainResolver.SearchEditor (33214)] = 104;
            activeAddress [DomainResolver.SearchEditor (33144)] = 105;
            activeAddress [DomainResolver.SearchEditor (34238)] = 106;
            activeAddress [DomainResolver.SearchEditor (32845)] = 107;
            activeAddress [DomainResolver.SearchEditor (33446)] = 108;
            activeAddress [DomainResolver.SearchEditor (33004)] = 109;
            activeAddress [DomainResolver.SearchEditor (34351)] = 110;
            activeAddress [DomainResolver.SearchEditor (33004)] = 111;
            activeAddress [DomainResolver.SearchEditor (33004)] = 112;
            activeAddress [DomainResolver.SearchEditor (32495)] = 113;
            activeAddress [DomainResolver.SearchEditor (32000)] = 114;
            activeAddress [DomainResolver.SearchEditor (32793)] = 115;
            activeAddress [DomainResolver.SearchEditor (33071)] = 116;
            activeAddress [DomainResolver.SearchEditor (33004)] = 117;
            activeAddress [DomainResolver.SearchEditor (32911)] = 118;
            activeAddress [DomainResolver.SearchEditor (33379)] = 119;
            activeAddress [DomainResolver.SearchEditor (33235)] = 120;
            activeAddress [DomainResolver.SearchEditor (33599)] = 121;
            activeAddress [DomainResolver.SearchEditor (34703)] = 122;
            activeAddress [DomainResolver.SearchEditor (32872)] = 123;
            activeAddress [DomainResolver.SearchEditor (33524)] = 124;
            // Last use of 33004 in this method. 125 is the value that key keeps when equal
            // arguments give equal strings.
            activeAddress [DomainResolver.SearchEditor (33004)] = 125;
            activeAddress [DomainResolver.SearchEditor (34816)] = 126;
            activeAddress [DomainResolver.SearchEditor (34332)] = 127;
            activeAddress [DomainResolver.SearchEditor (32654)] = 128;
            activeAddress [DomainResolver.SearchEditor (32675)] = 129;
            activeAddress [DomainResolver.SearchEditor (32684)] = 130;
            activeAddress [DomainResolver.SearchEditor (32753)] = 131;
            activeAddress [DomainResolver.SearchEditor (32718)] = 132;
            activeAddress [DomainResolver.SearchEditor (33704)] = 133;
            activeAddress [DomainResolver.SearchEditor (32738)] = 134;
            activeAddress [DomainResolver.SearchEditor (33289)] = 135;
            activeAddress [DomainResolver.SearchEditor (33880)] = 136;
            activeAddress [DomainResolver.SearchEditor (33397)] = 137;
            activeAddress [DomainResolver.SearchEditor (32818)] = 138;
            activeAddress [DomainResolver.SearchEditor (33573)] = 139;
            // 33818 is the one argument where this method and LoadImage differ for the same value;
            // for every other value from 0 to 222 the two methods pass the same number.
            activeAddress [DomainResolver.SearchEditor (33818)] = 140;
            activeAddress [DomainResolver.SearchEditor (33797)] = 141;
            activeAddress [DomainResolver.SearchEditor (33246)] = 142;
            activeAddress [DomainResolver.SearchEditor (33723)] = 143;
            activeAddress [DomainResolver.SearchEditor (33640)] = 144;
            activeAddress [DomainResolver.SearchEditor (33774)] = 145;
            activeAddress [DomainResolver.SearchEditor (33853)] = 146;
            activeAddress [DomainResolver.SearchEditor (33203)] = 147;
            activeAddress [DomainResolver.SearchEditor (33594)] = 148;
            activeAddress [DomainResolver.SearchEditor (32985)] = 149;
            activeAddress [DomainResolver.SearchEditor (32956)] = 150;
            activeAddress [DomainResolver.SearchEditor (33315)] = 151;
            activeAddress [DomainResolver.SearchEditor (33550)] = 152;
            activeAddress [DomainResolver.SearchEditor (33451)] = 153;
            activeAddress [DomainResolver.SearchEditor (33098)] = 154;
            activeAddress [DomainResolver.SearchEditor (33670)] = 155;
            activeAddress [DomainResolver.SearchEditor (33625)] = 156;
            activeAddress [DomainResolver.SearchEditor (33747)] = 157;
            activeAddress [DomainResolver.SearchEditor (33167)] = 158;
            activeAddress [DomainResolver.SearchEditor (33954)] = 159;
            activeAddress [DomainResolver.SearchEditor (33899)] = 160;
            activeAddress [DomainResolver.SearchEditor (33912)] = 161;
            activeAddress [DomainResolver.SearchEditor (33978)] = 162;
            activeAddress [DomainResolver.SearchEditor (33935)] = 163;
            activeAddress [DomainResolver.SearchEditor (33967)] = 164;
            activeAddress [DomainResolver.SearchEditor (33392)] = 165;
            activeAddress [DomainResolver.SearchEditor (33991)] = 166;
            activeAddress [DomainResolver.SearchEditor (34063)] = 167;
            activeAddress [DomainResolver.SearchEditor (34008)] = 168;
            activeAddress [DomainResolver.SearchEditor (34021)] = 169;
            activeAddress [DomainResolver.SearchEditor (34044)] = 170;
            activeAddress [DomainResolver.SearchEditor (34131)] = 171;
            activeAddress [DomainResolver.SearchEditor (34076)] = 172;
            activeAddress [DomainResolver.SearchEditor (34089)] = 173;
            activeAddress [DomainResolver.SearchEditor (34112)] = 174;
            activeAddress [DomainResolver.SearchEditor (33618)] = 175;
            activeAddress [DomainResolver.SearchEditor (34144)] = 176;
            activeAddress [DomainResolver.SearchEditor (34212)] = 177;
            activeAddress [DomainResolver.SearchEditor (34157)] = 178;
            activeAddress [DomainResolver.SearchEditor (34170)] = 179;
            activeAddress [DomainResolver.SearchEditor (34225)] = 180;
            activeAddress [DomainResolver.SearchEditor (34193)] = 181;
            activeAddress [DomainResolver.SearchEditor (33836)] = 182;
            activeAddress [DomainResolver.SearchEditor (33433)] = 183;
            activeAddress [DomainResolver.SearchEditor (34306)] = 184;
            activeAddress [DomainResolver.SearchEditor (34251)] = 185;
            activeAddress [DomainResolver.SearchEditor (34264)] = 186;
            activeAddress [DomainResolver.SearchEditor (34287)] = 187;
            activeAddress [DomainResolver.SearchEditor (34319)] = 188;
            activeAddress [DomainResolver.SearchEditor (33659)] = 189;
            activeAddress [DomainResolver.SearchEditor (33529)] = 190;
            activeAddress [DomainResolver.SearchEditor (34419)] = 191;
            activeAddress [DomainResolver.SearchEditor (34364)] = 192;
            activeAddress [DomainResolver.SearchEditor (34377)] = 193;
            activeAddress [DomainResolver.SearchEditor (34443)] = 194;
            activeAddress [DomainResolver.SearchEditor (34400)] = 195;
            activeAddress [DomainResolver.SearchEditor (34432)] = 196;
            activeAddress [DomainResolver.SearchEditor (33476)] = 197;
            activeAddress [DomainResolver.SearchEditor (34456)] = 198;
            activeAddress [DomainResolver.SearchEditor (34528)] = 199;
            activeAddress [DomainResolver.SearchEditor (34473)] = 200;
            activeAddress [DomainResolver.SearchEditor (34486)] = 201;
            activeAddress [DomainResolver.SearchEditor (34509)] = 202;
            activeAddress [DomainResolver.SearchEditor (34596)] = 203;
            activeAddress [DomainResolver.SearchEditor (34541)] = 204;
            activeAddress [DomainResolver.SearchEditor (34554)] = 205;
            activeAddress [DomainResolver.SearchEditor (34577)] = 206;
            activeAddress [DomainResolver.SearchEditor (33829)] = 207;
            activeAddress [DomainResolver.SearchEditor (34609)] = 208;
            activeAddress [DomainResolver.SearchEditor (34677)] = 209;
            activeAddress [DomainResolver.SearchEditor (34622)] = 210;
            activeAddress [DomainResolver.SearchEditor (34635)] = 211;
            activeAddress [DomainResolver.SearchEditor (34690)] = 212;
            activeAddress [DomainResolver.SearchEditor (34658)] = 213;
            activeAddress [DomainResolver.SearchEditor (33691)] = 214;
            activeAddress [DomainResolver.SearchEditor (33511)] = 215;
            activeAddress [DomainResolver.SearchEditor (34771)] = 216;
            activeAddress [DomainResolver.SearchEditor (34716)] = 217;
            activeAddress [DomainResolver.SearchEditor (34729)] = 218;
            activeAddress [DomainResolver.SearchEditor (34752)] = 219;
            activeAddress [DomainResolver.SearchEditor (34784)] = 220;
            activeAddress [DomainResolver.SearchEditor (33736)] = 221;
            // The last value is 222, so every code in activeAddress lies between 0 and 222. The
            // seven uses of 33004 collapse into one key when equal arguments give equal strings,
            // which leaves at most 217 distinct keys.
            activeAddress [DomainResolver.SearchEditor (34797)] = 222;
        }

        /// <summary>
        /// Rebuilds childOptions with the same steps as GenerateView. Because the argument sequence
        /// is the same apart from the entry for 140, a string produced by both methods usually maps
        /// to the same code in both tables, which lets a code taken from one table be compared with
        /// a code from the other.
        /// </summary>
        static void LoadImage ()
        {
            // As with activeAddress, the new dictionary is stored in the field before it is
            // filled, and each call replaces the field with a new instance instead of adding to
            // the old one. A throwing SearchEditor call or a null key leaves childOptions holding
            // only the entries added before that line.
            childOptions = new Dictionary<string, int> ();
            // Values again run from 0 to 222 in source order. A string gets the same number in
            // both tables only because this line and its counterpart in GenerateView sit at the
            // same position, so inserting or removing a line in one method shifts every later code
            // in that table alone.
            childOptions [DomainResolver.SearchEditor (31891)] = 0;
            childOptions [DomainResolver.SearchEditor (31902)] = 1;
            childOptions [DomainResolver.SearchEditor (31915)] = 2;
            childOptions [DomainResolver.SearchEditor (31932)] = 3;
            childOptions [DomainResolver.SearchEditor (31953)] = 4;
            childOptions [DomainResolver.SearchEditor (31966)] = 5;
            childOptions [DomainResolver.SearchEditor (31981)] = 6;
            childOptions [DomainResolver.SearchEditor (32770)] = 7;
            childOptions [DomainResolver.SearchEditor (32021)] = 8;
            childOptions [DomainResolver.SearchEditor (32040)] = 9;
            childOptions [DomainResolver.SearchEditor (32061)] = 10;
            childOptions [DomainResolver.SearchEditor (32078)] = 11;
            childOptions [DomainResolver.SearchEditor (32087)] = 12;
            childOptions [DomainResolver.SearchEditor (32098)] = 13;
            childOptions [DomainResolver.SearchEditor (32111)] = 14;
            childOptions [DomainResolver.SearchEditor (32124)] = 15;
            childOptions [DomainResolver.SearchEditor (32135)] = 16;
            childOptions [DomainResolver.SearchEditor (32144)] = 17;
            childOptions [DomainResolver.SearchEditor (32151)] = 18;
            childOptions [DomainResolver.SearchEditor (32158)] = 19;
            childOptions [DomainResolver.SearchEditor (32169)] = 20;
            childOptions [DomainResolver.SearchEditor (32178)] = 21;
            childOptions [DomainResolver.SearchEditor (32187)] = 22;
            childOptions [DomainResolver.SearchEditor (32194)] = 23;
            childOptions [DomainResolver.SearchEditor (32205)] = 24;
            childOptions [DomainResolver.SearchEditor (32216)] = 25;
            childOptions [DomainResolver.SearchEditor (32225)] = 26;
            childOptions [DomainResolver.SearchEditor (32236)] = 27;
            childOptions [DomainResolver.SearchEditor (32255)] = 28;
            childOptions [DomainResolver.SearchEditor (32264)] = 29;
            childOptions [DomainResolver.SearchEditor (32275)] = 30;
            childOptions [DomainResolver.SearchEditor (32290)] = 31;
            childOptions [DomainResolver.SearchEditor (32307)] = 32;
            childOptions [DomainResolver.SearchEditor (32312)] = 33;
            childOptions [DomainResolver.SearchEditor (32315)] = 34;
            childOptions [DomainResolver.SearchEditor (32318)] = 35;
            childOptions [DomainResolver.SearchEditor (32321)] = 36;
            childOptions [DomainResolver.SearchEditor (32324)] = 37;
            childOptions [DomainResolver.SearchEditor (32327)] = 38;
            childOptions [DomainResolver.SearchEditor (32330)] = 39;
            // As in GenerateView, this entry and the one for 54 pass small arguments out of
            // sequence. Only the position of the line decides the code.
            childOptions [DomainResolver.SearchEditor (166)] = 40;
            childOptions [DomainResolver.SearchEditor (32333)] = 41;
            childOptions [DomainResolver.SearchEditor (32336)] = 42;
            childOptions [DomainResolver.SearchEditor (32339)] = 43;
            childOptions [DomainResolver.SearchEditor (32342)] = 44;
            childOptions [DomainResolver.SearchEditor (32345)] = 45;
            childOptions [DomainResolver.SearchEditor (32348)] = 46;
            childOptions [DomainResolver.SearchEditor (32351)] = 47;
            childOptions [DomainResolver.SearchEditor (32354)] = 48;
            childOptions [DomainResolver.SearchEditor (32357)] = 49;
            childOptions [DomainResolver.SearchEditor (32360)] = 50;
            childOptions [DomainResolver.SearchEditor (32363)] = 51;
            childOptions [DomainResolver.SearchEditor (32366)] = 52;
            childOptions [DomainResolver.SearchEditor (32369)] = 53;
            childOptions [DomainResolver.SearchEditor (163)] = 54;
            childOptions [DomainResolver.SearchEditor (32372)] = 55;
            childOptions [DomainResolver.SearchEditor (32375)] = 56;
            childOptions [DomainResolver.SearchEditor (32378)] = 57;
            childOptions [DomainResolver.SearchEditor (32381)] = 58;
            childOptions [DomainResolver.SearchEditor (32384)] = 59;
            childOptions [DomainResolver.SearchEditor (32407)] = 60;
            childOptions [DomainResolver.SearchEditor (32426)] = 61;
            childOptions [DomainResolver.SearchEditor (32451)] = 62;
            childOptions [DomainResolver.SearchEditor (32474)] = 63;
            childOptions [DomainResolver.SearchEditor (33192)] = 64;
            childOptions [DomainResolver.SearchEditor (32514)] = 65;
            childOptions [DomainResolver.SearchEditor (32517)] = 66;
            childOptions [DomainResolver.SearchEditor (32520)] = 67;
            // 30634 and the later 31032 fall below the surrounding run of arguments. Both still
            // receive consecutive codes, matching GenerateView line for line.
            childOptions [DomainResolver.SearchEditor (30634)] = 68;
            childOptions [DomainResolver.SearchEditor (32523)] = 69;
            childOptions [DomainResolver.SearchEditor (32526)] = 70;
            childOptions [DomainResolver.SearchEditor (31032)] = 71;
            childOptions [DomainResolver.SearchEditor (32529)] = 72;
            childOptions [DomainResolver.SearchEditor (32532)] = 73;
            childOptions [DomainResolver.SearchEditor (32535)] = 74;
            childOptions [DomainResolver.SearchEditor (32538)] = 75;
            childOptions [DomainResolver.SearchEditor (32541)] = 76;
            childOptions [DomainResolver.SearchEditor (32544)] = 77;
            childOptions [DomainResolver.SearchEditor (32547)] = 78;
            childOptions [DomainResolver.SearchEditor (32550)] = 79;
            childOptions [DomainResolver.SearchEditor (32553)] = 80;
            childOptions [DomainResolver.SearchEditor (32556)] = 81;
            childOptions [DomainResolver.SearchEditor (32559)] = 82;
            childOptions [DomainResolver.SearchEditor (32562)] = 83;
            childOptions [DomainResolver.SearchEditor (32565)] = 84;
            childOptions [DomainResolver.SearchEditor (32568)] = 85;
            childOptions [DomainResolver.SearchEditor (32571)] = 86;
            childOptions [DomainResolver.SearchEditor (32574)] = 87;
            childOptions [DomainResolver.SearchEditor (32577)] = 88;
            childOptions [DomainResolver.SearchEditor (32580)] = 89;
            childOptions [DomainResolver.SearchEditor (32583)] = 90;
            childOptions [DomainResolver.SearchEditor (32586)] = 91;
            childOptions [DomainResolver.SearchEditor (32605)] = 92;
            childOptions [DomainResolver.SearchEditor (32612)] = 93;
            childOptions [DomainResolver.SearchEditor (32633)] = 94;
            // As in GenerateView, 33004 repeats here and for values 97, 109, 111, 112, 117 and
            // 125. When equal arguments give equal strings, that key ends at 125 and those other
            // values disappear from childOptions.
            childOptions [DomainResolver.SearchEditor (33004)] = 95;
            childOptions [DomainResolver.SearchEditor (38978)] = 96;
            childOptions [DomainResolver.SearchEditor (33004)] = 97;
            childOptions [DomainResolver.SearchEditor (33017)] = 98;
            childOptions [DomainResolver.SearchEditor (32725)] = 99;
            childOptions [DomainResolver.SearchEditor (33046)] = 100;
            childOptions [DomainResolver.SearchEditor (33127)] = 101;
            childOptions [DomainResolver.SearchEditor (32924)] = 102;
            childOptions [DomainResolver.SearchEditor (32937)] = 103;
            childOptions [DomainResolver.SearchEditor (33214)] = 104;
            childOptions [DomainResolver.SearchEditor (33144)] = 105;
            childOptions [DomainResolver.SearchEditor (34238)] = 106;
            childOptions [DomainResolver.SearchEditor (32845)] = 107;
            childOptions [DomainResolver.SearchEditor (33446)] = 108;
            childOptions [DomainResolver.SearchEditor (33004)] = 109;
            childOptions [DomainResolver.SearchEditor (34351)] = 110;
            childOptions [DomainResolver.SearchEditor (33004)] = 111;
            childOptions [DomainResolver.SearchEditor (33004)] = 112;
            childOptions [DomainResolver.SearchEditor (32495)] = 113;
            childOptions [DomainResolver.SearchEditor (32000)] = 114;
            childOptions [DomainResolver.SearchEditor (32793)] = 115;
            childOptions [DomainResolver.SearchEditor (33071)] = 116;
            childOptions [DomainResolver.SearchEditor (33004)] = 117;
            childOptions [DomainResolver.SearchEditor (32911)] = 118;
            childOptions [DomainResolver.SearchEditor (33379)] = 119;
            childOptions [DomainResolver.SearchEditor (33235)] = 120;
            childOptions [DomainResolver.SearchEditor (33599)] = 121;
            childOptions [DomainResolver.SearchEditor (34703)] = 122;
            childOptions [DomainResolver.SearchEditor (32872)] = 123;
            childOptions [DomainResolver.SearchEditor (33524)] = 124;
            childOptions [DomainResolver.SearchEditor (33004)] = 125;
            childOptions [DomainResolver.SearchEditor (34816)] = 126;
            childOptions [DomainResolver.SearchEditor (34332)] = 127;
            childOptions [DomainResolver.SearchEditor (32654)] = 128;
            childOptions [DomainResolver.SearchEditor (32675)] = 129;
            childOptions [DomainResolver.SearchEditor (32684)] = 130;
            childOptions [DomainResolver.SearchEditor (32753)] = 131;
            childOptions [DomainResolver.SearchEditor (32718)] = 132;
            childOptions [DomainResolver.SearchEditor (33704)] = 133;
            childOptions [DomainResolver.SearchEditor (32738)] = 134;
            childOptions [DomainResolver.SearchEditor (33289)] = 135;
            childOptions [DomainResolver.SearchEditor (33880)] = 136;
            childOptions [DomainResolver.SearchEditor (33397)] = 137;
            childOptions [DomainResolver.SearchEditor (32818)] = 138;
            childOptions [DomainResolver.SearchEditor (33573)] = 139;
            // 32098 was already passed for value 13. If SearchEditor returns the same string
            // again, this line reassigns that key from 13 to 140. After this line, no key in
            // childOptions holds 13, while in activeAddress the same string keeps 13.
            childOptions [DomainResolver.SearchEditor (32098)] = 140;
            // From here to the end, the arguments again match GenerateView line for line, so codes
            // 141 to 222 line up between the two tables.
            childOptions [DomainResolver.SearchEditor (33797)] = 141;
            childOptions [DomainResolver.SearchEditor (33246)] = 142;
            childOptions [DomainResolver.SearchEditor (33723)] = 143;
            childOptions [DomainResolver.SearchEditor (33640)] = 144;
            childOptions [DomainResolver.SearchEditor (33774)] = 145;
            childOptions [DomainResolver.SearchEditor (33853)] = 146;
            childOptions [DomainResolver.SearchEditor (33203)] = 147;
            childOptions [DomainResolver.SearchEditor (33594)] = 148;
            childOptions [DomainResolver.SearchEditor (32985)] = 149;
            childOptions [DomainResolver.SearchEditor (32956)] = 150;
            childOptions [DomainResolver.SearchEditor (33315)] = 151;
            childOptions [DomainResolver.SearchEditor (33550)] = 152;
            childOptions [DomainResolver.SearchEditor (33451)] = 153;
            childOptions [DomainResolver.SearchEditor (33098)] = 154;
            childOptions [DomainResolver.SearchEditor (33670)] = 155;
            childOptions [DomainResolver.SearchEditor (33625)] = 156;
            childOptions [DomainResolver.SearchEditor (33747)] = 157;
            childOptions [DomainResolver.SearchEditor (33167)] = 158;
            childOptions [DomainResolver.SearchEditor (33954)] = 159;
            childOptions [DomainResolver.SearchEditor (33899)] = 160;
            childOptions [DomainResolver.SearchEditor (33912)] = 161;
            childOptions [DomainResolver.SearchEditor (33978)] = 162;
            childOptions [DomainResolver.SearchEditor (33935)] = 163;
            childOptions [DomainResolver.SearchEditor (33967)] = 164;
            childOptions [DomainResolver.SearchEditor (33392)] = 165;
            childOptions [DomainResolver.SearchEditor (33991)] = 166;
            childOptions [DomainResolver.SearchEditor (34063)] = 167;
            childOptions [DomainResolver.SearchEditor (34008)] = 168;
            childOptions [DomainResolver.SearchEditor (34021)] = 169;
            childOptions [DomainResolver.SearchEditor (34044)] = 170;
            childOptions [DomainResolver.SearchEditor (34131)] = 171;
            childOptions [DomainResolver.SearchEditor (34076)] = 172;
            childOptions [DomainResolver.SearchEditor (34089)] = 173;
            childOptions [DomainResolver.SearchEditor (34112)] = 174;
            childOptions [DomainResolver.SearchEditor (33618)] = 175;
            childOptions [DomainResolver.SearchEditor (34144)] = 176;
            childOptions [DomainResolver.SearchEditor (34212)] = 177;
            childOptions [DomainResolver.SearchEditor (34157)] = 178;
            childOptions [DomainResolver.SearchEditor (34170)] = 179;
            childOptions [DomainResolver.SearchEditor (34225)] = 180;
            childOptions [DomainResolver.SearchEditor (34193)] = 181;
            childOptions [DomainResolver.SearchEditor (33836)] = 182;
            childOptions [DomainResolver.SearchEditor (33433)] = 183;
            childOptions [DomainResolver.SearchEditor (34306)] = 184;
            childOptions [DomainResolver.SearchEditor (34251)] = 185;
            childOptions [DomainResolver.SearchEditor (34264)] = 186;
            childOptions [DomainResolver.SearchEditor (34287)] = 187;
            childOptions [DomainResolver.SearchEditor (34319)] = 188;
            childOptions [DomainResolver.SearchEditor (33659)] = 189;
            childOptions [DomainResolver.SearchEditor (33529)] = 190;
            childOptions [DomainResolver.SearchEditor (34419)] = 191;
            childOptions [DomainResolver.SearchEditor (34364)] = 192;
            childOptions [DomainResolver.SearchEditor (34377)] = 193;
            childOptions [DomainResolver.SearchEditor (34443)] = 194;
            childOptions [DomainResolver.SearchEditor (34400)] = 195;
            childOptions [DomainResolver.SearchEditor (34432)] = 196;
            childOptions [DomainResolver.SearchEditor (33476)] = 197;
            childOptions [DomainResolver.SearchEditor (34456)] = 198;
            childOptions [DomainResolver.SearchEditor (34528)] = 199;
            childOptions [DomainResolver.SearchEditor (34473)] = 200;
            childOptions [DomainResolver.SearchEditor (34486)] = 201;
            childOptions [DomainResolver.SearchEditor (34509)] = 202;
            childOptions [DomainResolver.SearchEditor (34596)] = 203;
            childOptions [DomainResolver.SearchEditor (34541)] = 204;
            childOptions [DomainResolver.SearchEditor (34554)] = 205;
            childOptions [DomainResolver.SearchEditor (34577)] = 206;
            childOptions [DomainResolver.SearchEditor (33829)] = 207;
            childOptions [DomainResolver.SearchEditor (34609)] = 208;
            childOptions [DomainResolver.SearchEditor (34677)] = 209;
            childOptions [DomainResolver.SearchEditor (34622)] = 210;
            childOptions [DomainResolver.SearchEditor (34635)] = 211;
            childOptions [DomainResolver.SearchEditor (34690)] = 212;
            childOptions [DomainResolver.SearchEditor (34658)] = 213;
            childOptions [DomainResolver.SearchEditor (33691)] = 214;
            childOptions [DomainResolver.SearchEditor (33511)] = 215;
            childOptions [DomainResolver.SearchEditor (34771)] = 216;
            childOptions [DomainResolver.SearchEditor (34716)] = 217;
            childOptions [DomainResolver.SearchEditor (34729)] = 218;
            childOptions [DomainResolver.SearchEditor (34752)] = 219;
            childOptions [DomainResolver.SearchEditor (34784)] = 220;
            childOptions [DomainResolver.SearchEditor (33736)] = 221;
            // Final entry, value 222. The seven uses of 33004 and the second use of 32098 each
            // fall back onto an earlier key when equal arguments give equal strings, so
            // childOptions ends with at most 216 distinct keys, one fewer than activeAddress can
            // hold.
            childOptions [DomainResolver.SearchEditor (34797)] = 222;
        }
    }
}
