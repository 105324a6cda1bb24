/*
 * Builds a lookup table that maps each string in a fixed set to an integer index from 0 to 222.
 * DisposeTemplate creates a new Dictionary<string, int>, stores it in the static field
 * timerAvailable, and then fills it. For each entry it calls DomainResolver.SearchEditor with an
 * integer argument and gives the returned string the next index in source order. That field is the
 * only state here, and being static it is shared by all ControlProvider code. It stays null until
 * DisposeTemplate has run, so every lookup depends on that call coming first. Entries are written
 * through the indexer, so a string produced more than once keeps only the index from its last
 * write.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// Static map from a resolved string to its position index. It is null until
        /// DisposeTemplate runs, and each call replaces it with a new dictionary instead of merging
        /// into the old one. Reading a missing key with the indexer throws KeyNotFoundException,
        /// while TryGetValue or ContainsKey report absence without throwing.
        /// </summary>
        static Dictionary<string, int> timerAvailable;
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is rebuilding timerAvailable.
        /// It makes 223 assignments with values 0 through 222 in order, so an entry's value is its
        /// position in this list and not anything derived from the argument passed to SearchEditor.
        /// </summary>
        static void DisposeTemplate()
        {
			// The field points at the new, empty dictionary before any entry is added. Code that
			// reads it while this method runs sees only the entries written so far. The default
			// string comparer is used, so later lookups must match a key exactly, including case.
			timerAvailable = new System.Collections.Generic.Dictionary<string, int>();
			// Each line resolves one key through SearchEditor and writes it with the indexer,
			// which adds the key or overwrites its value. Add would throw on a repeated key
			// instead. A null key makes the indexer throw ArgumentNullException, which ends the
			// fill and leaves only the entries written before it.
			timerAvailable[DomainResolver.SearchEditor(31891)] = 0;
			timerAvailable[DomainResolver.SearchEditor(31902)] = 1;
			timerAvailable[DomainResolver.SearchEditor(31915)] = 2;
			timerAvailable[DomainResolver.SearchEditor(31932)] = 3;
			timerAvailable[DomainResolver.SearchEditor(31953)] = 4;
			timerAvailable[DomainResolver.SearchEditor(31966)] = 5;
			timerAvailable[DomainResolver.SearchEditor(31981)] = 6;
			// The arguments are not in ascending order, so the order of the arguments says nothing
			// about the index. For example, 32770 here gets 7, while the smaller 32021 on the next
			// line gets 8.
			timerAvailable[DomainResolver.SearchEditor(32770)] = 7;
			timerAvailable[DomainResolver.SearchEditor(32021)] = 8;
			timerAvailable[DomainResolver.SearchEditor(32040)] = 9;
			timerAvailable[DomainResolver.SearchEditor(32061)] = 10;
			timerAvailable[DomainResolver.SearchEditor(32078)] = 11;
			timerAvailable[DomainResolver.SearchEditor(32087)] = 12;
			// The argument 32098 is passed again further down with index 140. If SearchEditor
			// returns the same string for the same number, that later write replaces this 13, and
			// no key keeps 13 as its value.
			timerAvailable[DomainResolver.SearchEditor(32098)] = 13;
			timerAvailable[DomainResolver.SearchEditor(32111)] = 14;
			timerAvailable[DomainResolver.SearchEditor(32124)] = 15;
			timerAvailable[DomainResolver.SearchEditor(32135)] = 16;
			timerAvailable[DomainResolver.SearchEditor(32144)] = 17;
			timerAvailable[DomainResolver.SearchEditor(32151)] = 18;
			timerAvailable[DomainResolver.SearchEditor(32158)] = 19;
			timerAvailable[DomainResolver.SearchEditor(32169)] = 20;
			timerAvailable[DomainResolver.SearchEditor(32178)] = 21;
			timerAvailable[DomainResolver.SearchEditor(32187)] = 22;
			timerAvailable[DomainResolver.SearchEditor(32194)] = 23;
			timerAvailable[DomainResolver.SearchEditor(32205)] = 24;
			timerAvailable[DomainResolver.SearchEditor(32216)] = 25;
			timerAvailable[DomainResolver.SearchEditor(32225)] = 26;
			timerAvailable[DomainResolver.SearchEditor(32236)] = 27;
			timerAvailable[DomainResolver.SearchEditor(32255)] = 28;
			timerAvailable[DomainResolver.SearchEditor(32264)] = 29;
			timerAvailable[DomainResolver.SearchEditor(32275)] = 30;
			timerAvailable[DomainResolver.SearchEditor(32290)] = 31;
			timerAvailable[DomainResolver.SearchEditor(32307)] = 32;
			timerAvailable[DomainResolver.SearchEditor(32312)] = 33;
			timerAvailable[DomainResolver.SearchEditor(32315)] = 34;
			timerAvailable[DomainResolver.SearchEditor(32318)] = 35;
			timerAvailable[DomainResolver.SearchEditor(32321)] = 36;
			timerAvailable[DomainResolver.SearchEditor(32324)] = 37;
			timerAvailable[DomainResolver.SearchEditor(32327)] = 38;
			timerAvailable[DomainResolver.SearchEditor(32330)] = 39;
			// Small arguments such as this one sit among larger ones, but they are handled the
			// same way: the value is still just the next position, here 40.
			timerAvailable[DomainResolver.SearchEditor(166)] = 40;
			timerAvailable[DomainResolver.SearchEditor(32333)] = 41;
			timerAvailable[DomainResolver.SearchEditor(32336)] = 42;
			timerAvailable[DomainResolver.SearchEditor(32339)] = 43;
			timerAvailable[DomainResolver.SearchEditor(32342)] = 44;
			timerAvailable[DomainResolver.SearchEditor(32345)] = 45;
			timerAvailable[DomainResolver.SearchEditor(32348)] = 46;
			timerAvailable[DomainResolver.SearchEditor(32351)] = 47;
			timerAvailable[DomainResolver.SearchEditor(32354)] = 48;
			timerAvailable[DomainResolver.SearchEditor(32357)] = 49;
			timerAvailable[DomainResolver.SearchEditor(32360)] = 50;
			timerAvailable[DomainResolver.SearchEditor(32363)] = 51;
			timerAvailable[DomainResolver.SearchEditor(32366)] = 52;
			timerAvailable[DomainResolver.SearchEditor(32369)] = 53;
			timerAvailable[DomainResolver.SearchEditor(163)] = 54;
			timerAvailable[DomainResolver.SearchEditor(32372)] = 55;
			timerAvailable[DomainResolver.SearchEditor(32375)] = 56;
			timerAvailable[DomainResolver.SearchEditor(32378)] = 57;
			timerAvailable[DomainResolver.SearchEditor(32381)] = 58;
			timerAvailable[DomainResolver.SearchEditor(32384)] = 59;
			timerAvailable[DomainResolver.SearchEditor(32407)] = 60;
			timerAvailable[DomainResolver.SearchEditor(32426)] = 61;
			timerAvailable[DomainResolver.SearchEditor(32451)] = 62;
			timerAvailable[DomainResolver.SearchEditor(32474)] = 63;
			timerAvailable[DomainResolver.SearchEditor(33192)] = 64;
			timerAvailable[DomainResolver.SearchEditor(32514)] = 65;
			timerAvailable[DomainResolver.SearchEditor(32517)] = 66;
			timerAvailable[DomainResolver.SearchEditor(32520)] = 67;
			timerAvailable[DomainResolver.SearchEditor(30634)] = 68;
			timerAvailable[DomainResolver.SearchEditor(32523)] = 69;
			timerAvailable[DomainResolver.SearchEditor(32526)] = 70;
			timerAvailable[DomainResolver.SearchEditor(31032)] = 71;
			timerAvailable[DomainResolver.SearchEditor(32529)] = 72;
			timerAvailable[DomainResolver.SearchEditor(32532)] = 73;
			timerAvailable[DomainResolver.SearchEditor(32535)] = 74;
			timerAvailable[DomainResolver.SearchEditor(32538)] = 75;
			timerAvailable[DomainResolver.SearchEditor(32541)] = 76;
			timerAvailable[DomainResolver.SearchEditor(32544)] = 77;
			timerAvailable[DomainResolver.SearchEditor(32547)] = 78;
			timerAvailable[DomainResolver.SearchEditor(32550)] = 79;
			timerAvailable[DomainResolver.SearchEditor(32553)] = 80;
			timerAvailable[DomainResolver.SearchEditor(32556)] = 81;
			timerAvailable[DomainResolver.SearchEditor(32559)] = 82;
			timerAvailable[DomainResolver.SearchEditor(32562)] = 83;
			timerAvailable[DomainResolver.SearchEditor(32565)] = 84;
			timerAvailable[DomainResolver.SearchEditor(32568)] = 85;
			timerAvailable[DomainResolver.SearchEditor(32571)] = 86;
			timerAvailable[DomainResolver.SearchEditor(32574)] = 87;
			timerAvailable[DomainResolver.SearchEditor(32577)] = 88;
			timerAvailable[DomainResolver.SearchEditor(32580)] = 89;
			timerAvailable[DomainResolver.SearchEditor(32583)] = 90;
			timerAvailable[DomainResolver.SearchEditor(32586)] = 91;
			timerAvailable[DomainResolver.SearchEditor(32605)] = 92;
			timerAvailable[DomainResolver.SearchEditor(32612)] = 93;
			timerAvailable[DomainResolver.SearchEditor(32633)] = 94;
			// The argument 33004 first appears here with 95, then again with 97, 109, 111, 112,
			// 117 and 125. If it resolves to the same string each time, that key goes 95, 97, 109,
			// 111, 112, 117 and ends at 125.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 95;
			timerAvailable[DomainResolver.SearchEditor(38978)] = 96;
			// This is the second write for 33004, so 95 is already overwritten. The counter keeps
			// advancing on repeated arguments, so each repeat still uses up one index number.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 97;
			timerAvailable[DomainResolver.SearchEditor(33017)] = 98;
			timerAvailable[DomainResolver.SearchEditor(32725)] = 99;
			timerAvailable[DomainResolver.SearchEditor(33046)] = 100;
			timerAvailable[DomainResolver.SearchEditor(33127)] = 101;
			timerAvailable[DomainResolver.SearchEditor(32924)] = 102;
			timerAvailable[DomainResolver.SearchEditor(32937)] = 103;
			timerAvailable[DomainResolver.SearchEditor(33214)] = 104;
			timerAvailable[DomainResolver.SearchEditor(33144)] = 105;
			timerAvailable[DomainResolver.SearchEditor(34238)] = 106;
			timerAvailable[DomainResolver.SearchEditor(32845)] = 107;
			timerAvailable[DomainResolver.SearchEditor(33446)] = 108;
			// This is the third write for 33004, replacing 97 with 109. The index on the next
			// line, 110, belongs to a different argument and stays in place.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 109;
			timerAvailable[DomainResolver.SearchEditor(34351)] = 110;
			timerAvailable[DomainResolver.SearchEditor(33004)] = 111;
			// These are two consecutive writes for 33004. The value 111 from the previous line
			// lasts only until this line sets 112.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 112;
			timerAvailable[DomainResolver.SearchEditor(32495)] = 113;
			timerAvailable[DomainResolver.SearchEditor(32000)] = 114;
			timerAvailable[DomainResolver.SearchEditor(32793)] = 115;
			timerAvailable[DomainResolver.SearchEditor(33071)] = 116;
			// Another write for 33004 sets 117. Its neighbours 116 and 118 come from other
			// arguments and are unaffected.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 117;
			timerAvailable[DomainResolver.SearchEditor(32911)] = 118;
			timerAvailable[DomainResolver.SearchEditor(33379)] = 119;
			timerAvailable[DomainResolver.SearchEditor(33235)] = 120;
			timerAvailable[DomainResolver.SearchEditor(33599)] = 121;
			timerAvailable[DomainResolver.SearchEditor(34703)] = 122;
			timerAvailable[DomainResolver.SearchEditor(32872)] = 123;
			timerAvailable[DomainResolver.SearchEditor(33524)] = 124;
			// This is the last write for 33004, so 125 is the value that remains for that key once
			// the method finishes.
			timerAvailable[DomainResolver.SearchEditor(33004)] = 125;
			timerAvailable[DomainResolver.SearchEditor(34816)] = 126;
			timerAvailable[DomainResolver.SearchEditor(34332)] = 127;
			timerAvailable[DomainResolver.SearchEditor(32654)] = 128;
			timerAvailable[DomainResolver.SearchEditor(32675)] = 129;
			timerAvailable[DomainResolver.SearchEditor(32684)] = 130;
			timerAvailable[DomainResolver.SearchEditor(32753)] = 131;
			timerAvailable[DomainResolver.SearchEditor(32718)] = 132;
			timerAvailable[DomainResolver.SearchEditor(33704)] = 133;
			timerAvailable[DomainResolver.SearchEditor(32738)] = 134;
			timerAvailable[DomainResolver.SearchEditor(33289)] = 135;
			timerAvailable[DomainResolver.SearchEditor(33880)] = 136;
			timerAvailable[DomainResolver.SearchEditor(33397)] = 137;
			timerAvailable[DomainResolver.SearchEditor(32818)] = 138;
			timerAvailable[DomainResolver.SearchEditor(33573)] = 139;
			// This is the second write for 32098. It overwrites the 13 set near the top with 140,
			// since the indexer replaces existing values instead of rejecting them.
			timerAvailable[DomainResolver.SearchEditor(32098)] = 140;
			timerAvailable[DomainResolver.SearchEditor(33797)] = 141;
			timerAvailable[DomainResolver.SearchEditor(33246)] = 142;
			timerAvailable[DomainResolver.SearchEditor(33723)] = 143;
			timerAvailable[DomainResolver.SearchEditor(33640)] = 144;
			timerAvailable[DomainResolver.SearchEditor(33774)] = 145;
			timerAvailable[DomainResolver.SearchEditor(33853)] = 146;
			timerAvailable[DomainResolver.SearchEditor(33203)] = 147;
			timerAvailable[DomainResolver.SearchEditor(33594)] = 148;
			timerAvailable[DomainResolver.SearchEditor(32985)] = 149;
			timerAvailable[DomainResolver.SearchEditor(32956)] = 150;
			timerAvailable[DomainResolver.SearchEditor(33315)] = 151;
			timerAvailable[DomainResolver.SearchEditor(33550)] = 152;
			timerAvailable[DomainResolver.SearchEditor(33451)] = 153;
			timerAvailable[DomainResolver.SearchEditor(33098)] = 154;
			timerAvailable[DomainResolver.SearchEditor(33670)] = 155;
			timerAvailable[DomainResolver.SearchEditor(33625)] = 156;
			timerAvailable[DomainResolver.SearchEditor(33747)] = 157;
			timerAvailable[DomainResolver.SearchEditor(33167)] = 158;
			timerAvailable[DomainResolver.SearchEditor(33954)] = 159;
			timerAvailable[DomainResolver.SearchEditor(33899)] = 160;
			timerAvailable[DomainResolver.SearchEditor(33912)] = 161;
			timerAvailable[DomainResolver.SearchEditor(33978)] = 162;
			timerAvailable[DomainResolver.SearchEditor(33935)] = 163;
			timerAvailable[DomainResolver.SearchEditor(33967)] = 164;
			timerAvailable[DomainResolver.SearchEditor(33392)] = 165;
			timerAvailable[DomainResolver.SearchEditor(33991)] = 166;
			timerAvailable[DomainResolver.SearchEditor(34063)] = 167;
			timerAvailable[DomainResolver.SearchEditor(34008)] = 168;
			timerAvailable[DomainResolver.SearchEditor(34021)] = 169;
			timerAvailable[DomainResolver.SearchEditor(34044)] = 170;
			timerAvailable[DomainResolver.SearchEditor(34131)] = 171;
			timerAvailable[DomainResolver.SearchEditor(34076)] = 172;
			timerAvailable[DomainResolver.SearchEditor(34089)] = 173;
			timerAvailable[DomainResolver.SearchEditor(34112)] = 174;
			timerAvailable[DomainResolver.SearchEditor(33618)] = 175;
			timerAvailable[DomainResolver.SearchEditor(34144)] = 176;
			timerAvailable[DomainResolver.SearchEditor(34212)] = 177;
			timerAvailable[DomainResolver.SearchEditor(34157)] = 178;
			timerAvailable[DomainResolver.SearchEditor(34170)] = 179;
			timerAvailable[DomainResolver.SearchEditor(34225)] = 180;
			timerAvailable[DomainResolver.SearchEditor(34193)] = 181;
			timerAvailable[DomainResolver.SearchEditor(33836)] = 182;
			timerAvailable[DomainResolver.SearchEditor(33433)] = 183;
			timerAvailable[DomainResolver.SearchEditor(34306)] = 184;
			timerAvailable[DomainResolver.SearchEditor(34251)] = 185;
			timerAvailable[DomainResolver.SearchEditor(34264)] = 186;
			timerAvailable[DomainResolver.SearchEditor(34287)] = 187;
			// Entries from about here on use arguments in the 34000s. Each still gets its index
			// purely from its position, continuing the count without gaps.
			timerAvailable[DomainResolver.SearchEditor(34319)] = 188;
			timerAvailable[DomainResolver.SearchEditor(33659)] = 189;
			timerAvailable[DomainResolver.SearchEditor(33529)] = 190;
			timerAvailable[DomainResolver.SearchEditor(34419)] = 191;
			timerAvailable[DomainResolver.SearchEditor(34364)] = 192;
			timerAvailable[DomainResolver.SearchEditor(34377)] = 193;
			timerAvailable[DomainResolver.SearchEditor(34443)] = 194;
			timerAvailable[DomainResolver.SearchEditor(34400)] = 195;
			timerAvailable[DomainResolver.SearchEditor(34432)] = 196;
			timerAvailable[DomainResolver.SearchEditor(33476)] = 197;
			timerAvailable[DomainResolver.SearchEditor(34456)] = 198;
			timerAvailable[DomainResolver.SearchEditor(34528)] = 199;
			timerAvailable[DomainResolver.SearchEditor(34473)] = 200;
			timerAvailable[DomainResolver.SearchEditor(34486)] = 201;
			timerAvailable[DomainResolver.SearchEditor(34509)] = 202;
			timerAvailable[DomainResolver.SearchEditor(34596)] = 203;
			timerAvailable[DomainResolver.SearchEditor(34541)] = 204;
			timerAvailable[DomainResolver.SearchEditor(34554)] = 205;
			timerAvailable[DomainResolver.SearchEditor(34577)] = 206;
			timerAvailable[DomainResolver.SearchEditor(33829)] = 207;
			timerAvailable[DomainResolver.SearchEditor(34609)] = 208;
			timerAvailable[DomainResolver.SearchEditor(34677)] = 209;
			timerAvailable[DomainResolver.SearchEditor(34622)] = 210;
			timerAvailable[DomainResolver.SearchEditor(34635)] = 211;
			timerAvailable[DomainResolver.SearchEditor(34690)] = 212;
			timerAvailable[DomainResolver.SearchEditor(34658)] = 213;
			timerAvailable[DomainResolver.SearchEditor(33691)] = 214;
			timerAvailable[DomainResolver.SearchEditor(33511)] = 215;
			timerAvailable[DomainResolver.SearchEditor(34771)] = 216;
			timerAvailable[DomainResolver.SearchEditor(34716)] = 217;
			timerAvailable[DomainResolver.SearchEditor(34729)] = 218;
			timerAvailable[DomainResolver.SearchEditor(34752)] = 219;
			timerAvailable[DomainResolver.SearchEditor(34784)] = 220;
			timerAvailable[DomainResolver.SearchEditor(33736)] = 221;
			// This final entry holds 222, the highest index. The 33004 argument is repeated six
			// times and the 32098 argument once, so if equal numbers give equal strings the table
			// ends with at most 216 keys. It has fewer if different numbers resolve to the same
			// string. The values 13, 95, 97, 109, 111, 112 and 117 are then never returned by a
			// lookup.
			timerAvailable[DomainResolver.SearchEditor(34797)] = 222;
        }
    }
}
