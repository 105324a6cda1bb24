/*
 * Fills two static lookup tables, parentColor and syncObjectCache, each mapping the string that
 * Network.RemoveMethod returns for a numeric id to an integer index. LoadTeltanex and OrderDialog
 * each create a fresh Dictionary<string, int> and store it in their field right away. Each then
 * makes 223 writes whose literal indexes count up from 0 to 222 in write order; the index does not
 * depend on the id's value. Both methods use the dictionary indexer, so a key written twice keeps
 * its last index and raises no error. Neither method reads the other's table, so they can run in
 * either order, but every call throws away the table that call built before.
 */
using System.Collections.Generic;
using MivaFen;
using SeldaZo;
using System.Windows;

namespace SeldaZo
{
    internal partial class SelectionSet : MethodManager
    {
        /// <summary>
        /// Rebuilds parentColor from scratch. The field points at the new empty dictionary before
        /// the first entry is written, so code that reads parentColor while this runs sees a partly
        /// filled table. Code that took a reference before the call keeps the old table. The
        /// RemoveMethod calls run top to bottom. If one throws, the method stops and parentColor
        /// keeps only the entries written so far. A null result would make the indexer throw
        /// ArgumentNullException at that line.
        /// </summary>
        static void LoadTeltanex() {
		    // Creating a new instance rather than clearing the old one means entries from an
		    // earlier call can never carry over into this table, whatever was written to it
		    // before.
		    parentColor = new Dictionary<string, int>();
	        // The first write takes index 0. From here each line's literal is one more than the
	        // line before, so with no repeated keys the finished table would hold 0 through 222
	        // exactly once each.
	        parentColor[Network.RemoveMethod(31891)] = 0; 
            parentColor[Network.RemoveMethod(31902)] = 1; 
            parentColor[Network.RemoveMethod(31915)] = 2; 
            parentColor[Network.RemoveMethod(31932)] = 3; 
            parentColor[Network.RemoveMethod(31953)] = 4; 
            parentColor[Network.RemoveMethod(31966)] = 5; 
            parentColor[Network.RemoveMethod(31981)] = 6; 
            // Id 32770 is out of numeric order between 31981 and 32021 yet carries 7. The indexes
            // are literal constants, not counters. Moving this line elsewhere would leave its
            // value at 7 and change nothing for any other key. Order matters only for keys written
            // more than once, where the last statement executed wins.
            parentColor[Network.RemoveMethod(32770)] = 7; 
            parentColor[Network.RemoveMethod(32021)] = 8; 
            parentColor[Network.RemoveMethod(32040)] = 9; 
            parentColor[Network.RemoveMethod(32061)] = 10; 
            parentColor[Network.RemoveMethod(32078)] = 11; 
            parentColor[Network.RemoveMethod(32087)] = 12; 
            // Id 32098 is written again further down with 140. When the same id gives the same
            // string, that later write replaces this 13, so no key in the finished table maps to
            // 13.
            parentColor[Network.RemoveMethod(32098)] = 13; 
            parentColor[Network.RemoveMethod(32111)] = 14; 
            parentColor[Network.RemoveMethod(32124)] = 15; 
            parentColor[Network.RemoveMethod(32135)] = 16; 
            parentColor[Network.RemoveMethod(32144)] = 17; 
            parentColor[Network.RemoveMethod(32151)] = 18; 
            parentColor[Network.RemoveMethod(32158)] = 19; 
            parentColor[Network.RemoveMethod(32169)] = 20; 
            parentColor[Network.RemoveMethod(32178)] = 21; 
            parentColor[Network.RemoveMethod(32187)] = 22; 
            parentColor[Network.RemoveMethod(32194)] = 23; 
            parentColor[Network.RemoveMethod(32205)] = 24; 
            parentColor[Network.RemoveMethod(32216)] = 25; 
            parentColor[Network.RemoveMethod(32225)] = 26; 
            parentColor[Network.RemoveMethod(32236)] = 27; 
            parentColor[Network.RemoveMethod(32255)] = 28; 
            parentColor[Network.RemoveMethod(32264)] = 29; 
            parentColor[Network.RemoveMethod(32275)] = 30; 
            parentColor[Network.RemoveMethod(32290)] = 31; 
            parentColor[Network.RemoveMethod(32307)] = 32; 
            parentColor[Network.RemoveMethod(32312)] = 33; 
            parentColor[Network.RemoveMethod(32315)] = 34; 
            parentColor[Network.RemoveMethod(32318)] = 35; 
            parentColor[Network.RemoveMethod(32321)] = 36; 
            parentColor[Network.RemoveMethod(32324)] = 37; 
            parentColor[Network.RemoveMethod(32327)] = 38; 
            parentColor[Network.RemoveMethod(32330)] = 39; 
            // Id 166 is far below the surrounding five-digit ids but still takes the next literal,
            // 40. Nothing in this method checks or sorts ids, so any id can sit at any position.
            parentColor[Network.RemoveMethod(166)] = 40; 
            parentColor[Network.RemoveMethod(32333)] = 41; 
            parentColor[Network.RemoveMethod(32336)] = 42; 
            parentColor[Network.RemoveMethod(32339)] = 43; 
            parentColor[Network.RemoveMethod(32342)] = 44; 
            parentColor[Network.RemoveMethod(32345)] = 45; 
            parentColor[Network.RemoveMethod(32348)] = 46; 
            parentColor[Network.RemoveMethod(32351)] = 47; 
            parentColor[Network.RemoveMethod(32354)] = 48; 
            parentColor[Network.RemoveMethod(32357)] = 49; 
            parentColor[Network.RemoveMethod(32360)] = 50; 
            parentColor[Network.RemoveMethod(32363)] = 51; 
            parentColor[Network.RemoveMethod(32366)] = 52; 
            parentColor[Network.RemoveMethod(32369)] = 53; 
            // Id 163, like 166 above, sits between much larger ids (32369 and 32372) and gets 54
            // only because that literal is written on its line.
            parentColor[Network.RemoveMethod(163)] = 54; 
            parentColor[Network.RemoveMethod(32372)] = 55; 
            parentColor[Network.RemoveMethod(32375)] = 56; 
            parentColor[Network.RemoveMethod(32378)] = 57; 
            parentColor[Network.RemoveMethod(32381)] = 58; 
            parentColor[Network.RemoveMethod(32384)] = 59; 
            parentColor[Network.RemoveMethod(32407)] = 60; 
            parentColor[Network.RemoveMethod(32426)] = 61; 
            parentColor[Network.RemoveMethod(32451)] = 62; 
            parentColor[Network.RemoveMethod(32474)] = 63; 
            parentColor[Network.RemoveMethod(33192)] = 64; 
            parentColor[Network.RemoveMethod(32514)] = 65; 
            parentColor[Network.RemoveMethod(32517)] = 66; 
            parentColor[Network.RemoveMethod(32520)] = 67; 
            // Ids 30634 here and 31032 a few lines below also break the ascending run near them.
            // As everywhere in this list, the index written with them (68 and 71) is all that
            // decides their value.
            parentColor[Network.RemoveMethod(30634)] = 68; 
            parentColor[Network.RemoveMethod(32523)] = 69; 
            parentColor[Network.RemoveMethod(32526)] = 70; 
            parentColor[Network.RemoveMethod(31032)] = 71; 
            parentColor[Network.RemoveMethod(32529)] = 72; 
            parentColor[Network.RemoveMethod(32532)] = 73; 
            parentColor[Network.RemoveMethod(32535)] = 74; 
            parentColor[Network.RemoveMethod(32538)] = 75; 
            parentColor[Network.RemoveMethod(32541)] = 76; 
            parentColor[Network.RemoveMethod(32544)] = 77; 
            parentColor[Network.RemoveMethod(32547)] = 78; 
            parentColor[Network.RemoveMethod(32550)] = 79; 
            parentColor[Network.RemoveMethod(32553)] = 80; 
            parentColor[Network.RemoveMethod(32556)] = 81; 
            parentColor[Network.RemoveMethod(32559)] = 82; 
            parentColor[Network.RemoveMethod(32562)] = 83; 
            parentColor[Network.RemoveMethod(32565)] = 84; 
            parentColor[Network.RemoveMethod(32568)] = 85; 
            parentColor[Network.RemoveMethod(32571)] = 86; 
            parentColor[Network.RemoveMethod(32574)] = 87; 
            parentColor[Network.RemoveMethod(32577)] = 88; 
            parentColor[Network.RemoveMethod(32580)] = 89; 
            parentColor[Network.RemoveMethod(32583)] = 90; 
            parentColor[Network.RemoveMethod(32586)] = 91; 
            parentColor[Network.RemoveMethod(32605)] = 92; 
            parentColor[Network.RemoveMethod(32612)] = 93; 
            parentColor[Network.RemoveMethod(32633)] = 94; 
            // This is the first of seven writes for id 33004. With the indexer, every repeat
            // overwrites the previous value without complaint. Dictionary.Add would throw
            // ArgumentException on the second one instead. So replacing these assignments with Add
            // calls would make the method fail at the write for 97.
            parentColor[Network.RemoveMethod(33004)] = 95; 
            parentColor[Network.RemoveMethod(38978)] = 96; 
            parentColor[Network.RemoveMethod(33004)] = 97; 
            parentColor[Network.RemoveMethod(33017)] = 98; 
            parentColor[Network.RemoveMethod(32725)] = 99; 
            // Between 95 and 140 the ids jump around the numeric range with no pattern to follow.
            // When inserting a new id in this stretch, the literal has to be chosen by hand,
            // because nothing derives it from neighbouring lines.
            parentColor[Network.RemoveMethod(33046)] = 100; 
            parentColor[Network.RemoveMethod(33127)] = 101; 
            parentColor[Network.RemoveMethod(32924)] = 102; 
            parentColor[Network.RemoveMethod(32937)] = 103; 
            parentColor[Network.RemoveMethod(33214)] = 104; 
            parentColor[Network.RemoveMethod(33144)] = 105; 
            parentColor[Network.RemoveMethod(34238)] = 106; 
            parentColor[Network.RemoveMethod(32845)] = 107; 
            parentColor[Network.RemoveMethod(33446)] = 108; 
            // Third write for 33004. The value 109 stands only until the write of 111 a little
            // further down replaces it.
            parentColor[Network.RemoveMethod(33004)] = 109; 
            parentColor[Network.RemoveMethod(34351)] = 110; 
            parentColor[Network.RemoveMethod(33004)] = 111; 
            // Two writes in a row for the same id: 111 from the line above lasts for a single
            // statement before 112 replaces it.
            parentColor[Network.RemoveMethod(33004)] = 112; 
            parentColor[Network.RemoveMethod(32495)] = 113; 
            parentColor[Network.RemoveMethod(32000)] = 114; 
            parentColor[Network.RemoveMethod(32793)] = 115; 
            parentColor[Network.RemoveMethod(33071)] = 116; 
            parentColor[Network.RemoveMethod(33004)] = 117; 
            parentColor[Network.RemoveMethod(32911)] = 118; 
            parentColor[Network.RemoveMethod(33379)] = 119; 
            parentColor[Network.RemoveMethod(33235)] = 120; 
            parentColor[Network.RemoveMethod(33599)] = 121; 
            parentColor[Network.RemoveMethod(34703)] = 122; 
            parentColor[Network.RemoveMethod(32872)] = 123; 
            parentColor[Network.RemoveMethod(33524)] = 124; 
            // Last write for 33004, so 125 is the index that key keeps. If equal ids give equal
            // strings, 95, 97, 109, 111, 112 and 117 end up tied to no key in parentColor.
            parentColor[Network.RemoveMethod(33004)] = 125; 
            parentColor[Network.RemoveMethod(34816)] = 126; 
            parentColor[Network.RemoveMethod(34332)] = 127; 
            parentColor[Network.RemoveMethod(32654)] = 128; 
            parentColor[Network.RemoveMethod(32675)] = 129; 
            parentColor[Network.RemoveMethod(32684)] = 130; 
            parentColor[Network.RemoveMethod(32753)] = 131; 
            parentColor[Network.RemoveMethod(32718)] = 132; 
            parentColor[Network.RemoveMethod(33704)] = 133; 
            parentColor[Network.RemoveMethod(32738)] = 134; 
            parentColor[Network.RemoveMethod(33289)] = 135; 
            parentColor[Network.RemoveMethod(33880)] = 136; 
            parentColor[Network.RemoveMethod(33397)] = 137; 
            parentColor[Network.RemoveMethod(32818)] = 138; 
            parentColor[Network.RemoveMethod(33573)] = 139; 
            // Second write for id 32098, so that key ends at 140 and its earlier 13 is lost.
            // Together with the six overwrites for 33004, the 223 writes leave at most 216
            // entries, assuming equal ids give equal strings. Distinct ids that return equal
            // strings would lower the count further and shift which index wins.
            parentColor[Network.RemoveMethod(32098)] = 140; 
            // From index 141 to the end, no id in this list repeats. So each key written from here
            // keeps the literal on its own line, unless two different ids return the same string.
            parentColor[Network.RemoveMethod(33797)] = 141; 
            parentColor[Network.RemoveMethod(33246)] = 142; 
            parentColor[Network.RemoveMethod(33723)] = 143; 
            parentColor[Network.RemoveMethod(33640)] = 144; 
            parentColor[Network.RemoveMethod(33774)] = 145; 
            parentColor[Network.RemoveMethod(33853)] = 146; 
            parentColor[Network.RemoveMethod(33203)] = 147; 
            parentColor[Network.RemoveMethod(33594)] = 148; 
            parentColor[Network.RemoveMethod(32985)] = 149; 
            parentColor[Network.RemoveMethod(32956)] = 150; 
            parentColor[Network.RemoveMethod(33315)] = 151; 
            parentColor[Network.RemoveMethod(33550)] = 152; 
            parentColor[Network.RemoveMethod(33451)] = 153; 
            parentColor[Network.RemoveMethod(33098)] = 154; 
            parentColor[Network.RemoveMethod(33670)] = 155; 
            parentColor[Network.RemoveMethod(33625)] = 156; 
            parentColor[Network.RemoveMethod(33747)] = 157; 
            parentColor[Network.RemoveMethod(33167)] = 158; 
            parentColor[Network.RemoveMethod(33954)] = 159; 
            parentColor[Network.RemoveMethod(33899)] = 160; 
            parentColor[Network.RemoveMethod(33912)] = 161; 
            parentColor[Network.RemoveMethod(33978)] = 162; 
            parentColor[Network.RemoveMethod(33935)] = 163; 
            parentColor[Network.RemoveMethod(33967)] = 164; 
            parentColor[Network.RemoveMethod(33392)] = 165; 
            parentColor[Network.RemoveMethod(33991)] = 166; 
            parentColor[Network.RemoveMethod(34063)] = 167; 
            parentColor[Network.RemoveMethod(34008)] = 168; 
            parentColor[Network.RemoveMethod(34021)] = 169; 
            parentColor[Network.RemoveMethod(34044)] = 170; 
            parentColor[Network.RemoveMethod(34131)] = 171; 
            parentColor[Network.RemoveMethod(34076)] = 172; 
            parentColor[Network.RemoveMethod(34089)] = 173; 
            parentColor[Network.RemoveMethod(34112)] = 174; 
            parentColor[Network.RemoveMethod(33618)] = 175; 
            parentColor[Network.RemoveMethod(34144)] = 176; 
            parentColor[Network.RemoveMethod(34212)] = 177; 
            parentColor[Network.RemoveMethod(34157)] = 178; 
            parentColor[Network.RemoveMethod(34170)] = 179; 
            parentColor[Network.RemoveMethod(34225)] = 180; 
            parentColor[Network.RemoveMethod(34193)] = 181; 
            // Ids 33836 here and 33829 at 207 are close in value but different, so they produce
            // separate writes. Near-equal ids like these must not be mixed up when editing, since
            // a typo would silently merge or split keys.
            parentColor[Network.RemoveMethod(33836)] = 182; 
            parentColor[Network.RemoveMethod(33433)] = 183; 
            parentColor[Network.RemoveMethod(34306)] = 184; 
            parentColor[Network.RemoveMethod(34251)] = 185; 
            parentColor[Network.RemoveMethod(34264)] = 186; 
            parentColor[Network.RemoveMethod(34287)] = 187; 
            parentColor[Network.RemoveMethod(34319)] = 188; 
            parentColor[Network.RemoveMethod(33659)] = 189; 
            parentColor[Network.RemoveMethod(33529)] = 190; 
            parentColor[Network.RemoveMethod(34419)] = 191; 
            parentColor[Network.RemoveMethod(34364)] = 192; 
            parentColor[Network.RemoveMethod(34377)] = 193; 
            parentColor[Network.RemoveMethod(34443)] = 194; 
            parentColor[Network.RemoveMethod(34400)] = 195; 
            parentColor[Network.RemoveMethod(34432)] = 196; 
            parentColor[Network.RemoveMethod(33476)] = 197; 
            parentColor[Network.RemoveMethod(34456)] = 198; 
            parentColor[Network.RemoveMethod(34528)] = 199; 
            parentColor[Network.RemoveMethod(34473)] = 200; 
            parentColor[Network.RemoveMethod(34486)] = 201; 
            parentColor[Network.RemoveMethod(34509)] = 202; 
            parentColor[Network.RemoveMethod(34596)] = 203; 
            parentColor[Network.RemoveMethod(34541)] = 204; 
            parentColor[Network.RemoveMethod(34554)] = 205; 
            parentColor[Network.RemoveMethod(34577)] = 206; 
            parentColor[Network.RemoveMethod(33829)] = 207; 
            parentColor[Network.RemoveMethod(34609)] = 208; 
            parentColor[Network.RemoveMethod(34677)] = 209; 
            parentColor[Network.RemoveMethod(34622)] = 210; 
            parentColor[Network.RemoveMethod(34635)] = 211; 
            parentColor[Network.RemoveMethod(34690)] = 212; 
            parentColor[Network.RemoveMethod(34658)] = 213; 
            parentColor[Network.RemoveMethod(33691)] = 214; 
            parentColor[Network.RemoveMethod(33511)] = 215; 
            parentColor[Network.RemoveMethod(34771)] = 216; 
            parentColor[Network.RemoveMethod(34716)] = 217; 
            parentColor[Network.RemoveMethod(34729)] = 218; 
            parentColor[Network.RemoveMethod(34752)] = 219; 
            parentColor[Network.RemoveMethod(34784)] = 220; 
            parentColor[Network.RemoveMethod(33736)] = 221; 
            // The last literal is 222. A line appended after this one would need 223, because
            // nothing numbers entries automatically. The count of entries in the finished table
            // still depends on the repeated ids noted above.
            parentColor[Network.RemoveMethod(34797)] = 222; 
        }
        /// <summary>
        /// Builds syncObjectCache from the same ids, in the same order, with the same indexes as
        /// LoadTeltanex. Both tables give equal answers only while the two lists stay line-for-line
        /// identical, so an edit to one list must be repeated in the other. Like LoadTeltanex, this
        /// method replaces the previous dictionary, and repeated keys keep the last index written.
        /// </summary>
        static void OrderDialog() {
	        // As in LoadTeltanex, syncObjectCache holds the new empty dictionary from this point
	        // on. A reader during the fill sees only the entries written so far. A throw from any
	        // RemoveMethod call leaves the table partly built.
	        syncObjectCache = new Dictionary<string, int>();
            // Same first id and index 0 as in parentColor. Checking anchor pairs such as this one,
            // 32770 at 7 and 34797 at 222, is a quick way to confirm the two lists still line up.
            syncObjectCache[Network.RemoveMethod(31891)] = 0; 
            syncObjectCache[Network.RemoveMethod(31902)] = 1; 
            syncObjectCache[Network.RemoveMethod(31915)] = 2; 
            syncObjectCache[Network.RemoveMethod(31932)] = 3; 
            syncObjectCache[Network.RemoveMethod(31953)] = 4; 
            syncObjectCache[Network.RemoveMethod(31966)] = 5; 
            syncObjectCache[Network.RemoveMethod(31981)] = 6; 
            syncObjectCache[Network.RemoveMethod(32770)] = 7; 
            syncObjectCache[Network.RemoveMethod(32021)] = 8; 
            syncObjectCache[Network.RemoveMethod(32040)] = 9; 
            syncObjectCache[Network.RemoveMethod(32061)] = 10; 
            syncObjectCache[Network.RemoveMethod(32078)] = 11; 
            syncObjectCache[Network.RemoveMethod(32087)] = 12; 
            // Id 32098 first takes 13 here and later 140, matching parentColor. So both tables
            // lose 13 at the same point and answer 140 for that key.
            syncObjectCache[Network.RemoveMethod(32098)] = 13; 
            syncObjectCache[Network.RemoveMethod(32111)] = 14; 
            syncObjectCache[Network.RemoveMethod(32124)] = 15; 
            syncObjectCache[Network.RemoveMethod(32135)] = 16; 
            syncObjectCache[Network.RemoveMethod(32144)] = 17; 
            syncObjectCache[Network.RemoveMethod(32151)] = 18; 
            syncObjectCache[Network.RemoveMethod(32158)] = 19; 
            syncObjectCache[Network.RemoveMethod(32169)] = 20; 
            syncObjectCache[Network.RemoveMethod(32178)] = 21; 
            syncObjectCache[Network.RemoveMethod(32187)] = 22; 
            syncObjectCache[Network.RemoveMethod(32194)] = 23; 
            syncObjectCache[Network.RemoveMethod(32205)] = 24; 
            syncObjectCache[Network.RemoveMethod(32216)] = 25; 
            syncObjectCache[Network.RemoveMethod(32225)] = 26; 
            syncObjectCache[Network.RemoveMethod(32236)] = 27; 
            syncObjectCache[Network.RemoveMethod(32255)] = 28; 
            syncObjectCache[Network.RemoveMethod(32264)] = 29; 
            syncObjectCache[Network.RemoveMethod(32275)] = 30; 
            syncObjectCache[Network.RemoveMethod(32290)] = 31; 
            syncObjectCache[Network.RemoveMethod(32307)] = 32; 
            syncObjectCache[Network.RemoveMethod(32312)] = 33; 
            syncObjectCache[Network.RemoveMethod(32315)] = 34; 
            syncObjectCache[Network.RemoveMethod(32318)] = 35; 
            syncObjectCache[Network.RemoveMethod(32321)] = 36; 
            syncObjectCache[Network.RemoveMethod(32324)] = 37; 
            syncObjectCache[Network.RemoveMethod(32327)] = 38; 
            syncObjectCache[Network.RemoveMethod(32330)] = 39; 
            // Low id 166 at 40 and, further down, 163 at 54 match their positions in parentColor.
            // Because the literals are hard-coded, deleting a line in only one list leaves a gap
            // in that table and a key the other table still has. Inserting a line needs every
            // later literal renumbered by hand in both lists.
            syncObjectCache[Network.RemoveMethod(166)] = 40; 
            syncObjectCache[Network.RemoveMethod(32333)] = 41; 
            syncObjectCache[Network.RemoveMethod(32336)] = 42; 
            syncObjectCache[Network.RemoveMethod(32339)] = 43; 
            syncObjectCache[Network.RemoveMethod(32342)] = 44; 
            syncObjectCache[Network.RemoveMethod(32345)] = 45; 
            syncObjectCache[Network.RemoveMethod(32348)] = 46; 
            syncObjectCache[Network.RemoveMethod(32351)] = 47; 
            syncObjectCache[Network.RemoveMethod(32354)] = 48; 
            syncObjectCache[Network.RemoveMethod(32357)] = 49; 
            syncObjectCache[Network.RemoveMethod(32360)] = 50; 
            syncObjectCache[Network.RemoveMethod(32363)] = 51; 
            syncObjectCache[Network.RemoveMethod(32366)] = 52; 
            syncObjectCache[Network.RemoveMethod(32369)] = 53; 
            syncObjectCache[Network.RemoveMethod(163)] = 54; 
            syncObjectCache[Network.RemoveMethod(32372)] = 55; 
            syncObjectCache[Network.RemoveMethod(32375)] = 56; 
            syncObjectCache[Network.RemoveMethod(32378)] = 57; 
            syncObjectCache[Network.RemoveMethod(32381)] = 58; 
            syncObjectCache[Network.RemoveMethod(32384)] = 59; 
            syncObjectCache[Network.RemoveMethod(32407)] = 60; 
            syncObjectCache[Network.RemoveMethod(32426)] = 61; 
            syncObjectCache[Network.RemoveMethod(32451)] = 62; 
            syncObjectCache[Network.RemoveMethod(32474)] = 63; 
            syncObjectCache[Network.RemoveMethod(33192)] = 64; 
            syncObjectCache[Network.RemoveMethod(32514)] = 65; 
            syncObjectCache[Network.RemoveMethod(32517)] = 66; 
            syncObjectCache[Network.RemoveMethod(32520)] = 67; 
            syncObjectCache[Network.RemoveMethod(30634)] = 68; 
            syncObjectCache[Network.RemoveMethod(32523)] = 69; 
            syncObjectCache[Network.RemoveMethod(32526)] = 70; 
            syncObjectCache[Network.RemoveMethod(31032)] = 71; 
            syncObjectCache[Network.RemoveMethod(32529)] = 72; 
            syncObjectCache[Network.RemoveMethod(32532)] = 73; 
            syncObjectCache[Network.RemoveMethod(32535)] = 74; 
            syncObjectCache[Network.RemoveMethod(32538)] = 75; 
            syncObjectCache[Network.RemoveMethod(32541)] = 76; 
            syncObjectCache[Network.RemoveMethod(32544)] = 77; 
            syncObjectCache[Network.RemoveMethod(32547)] = 78; 
            syncObjectCache[Network.RemoveMethod(32550)] = 79; 
            syncObjectCache[Network.RemoveMethod(32553)] = 80; 
            syncObjectCache[Network.RemoveMethod(32556)] = 81; 
            syncObjectCache[Network.RemoveMethod(32559)] = 82; 
            syncObjectCache[Network.RemoveMethod(32562)] = 83; 
            syncObjectCache[Network.RemoveMethod(32565)] = 84; 
            syncObjectCache[Network.RemoveMethod(32568)] = 85; 
            syncObjectCache[Network.RemoveMethod(32571)] = 86; 
            syncObjectCache[Network.RemoveMethod(32574)] = 87; 
            syncObjectCache[Network.RemoveMethod(32577)] = 88; 
            syncObjectCache[Network.RemoveMethod(32580)] = 89; 
            syncObjectCache[Network.RemoveMethod(32583)] = 90; 
            syncObjectCache[Network.RemoveMethod(32586)] = 91; 
            syncObjectCache[Network.RemoveMethod(32605)] = 92; 
            syncObjectCache[Network.RemoveMethod(32612)] = 93; 
            syncObjectCache[Network.RemoveMethod(32633)] = 94; 
            // Id 33004 repeats here just as it does in LoadTeltanex, at 95, 97, 109, 111, 112, 117
            // and 125. Only 125 survives.
            syncObjectCache[Network.RemoveMethod(33004)] = 95; 
            // Id 38978 at 96 sits between two writes of 33004, exactly as in parentColor. It is a
            // separate key, so those overwrites do not touch its value.
            syncObjectCache[Network.RemoveMethod(38978)] = 96; 
            syncObjectCache[Network.RemoveMethod(33004)] = 97; 
            syncObjectCache[Network.RemoveMethod(33017)] = 98; 
            syncObjectCache[Network.RemoveMethod(32725)] = 99; 
            syncObjectCache[Network.RemoveMethod(33046)] = 100; 
            syncObjectCache[Network.RemoveMethod(33127)] = 101; 
            syncObjectCache[Network.RemoveMethod(32924)] = 102; 
            syncObjectCache[Network.RemoveMethod(32937)] = 103; 
            syncObjectCache[Network.RemoveMethod(33214)] = 104; 
            syncObjectCache[Network.RemoveMethod(33144)] = 105; 
            syncObjectCache[Network.RemoveMethod(34238)] = 106; 
            syncObjectCache[Network.RemoveMethod(32845)] = 107; 
            syncObjectCache[Network.RemoveMethod(33446)] = 108; 
            // Third write for 33004 in this table. 109 is replaced two writes later, and again
            // after that, before the final 125.
            syncObjectCache[Network.RemoveMethod(33004)] = 109; 
            syncObjectCache[Network.RemoveMethod(34351)] = 110; 
            syncObjectCache[Network.RemoveMethod(33004)] = 111; 
            // 111 from the previous line survives only until this statement. Neither 111 nor 112
            // can be read once the method returns.
            syncObjectCache[Network.RemoveMethod(33004)] = 112; 
            syncObjectCache[Network.RemoveMethod(32495)] = 113; 
            syncObjectCache[Network.RemoveMethod(32000)] = 114; 
            syncObjectCache[Network.RemoveMethod(32793)] = 115; 
            syncObjectCache[Network.RemoveMethod(33071)] = 116; 
            // Sixth write for 33004. Its 117 is still temporary, since one more write for the same
            // id follows at 125.
            syncObjectCache[Network.RemoveMethod(33004)] = 117; 
            syncObjectCache[Network.RemoveMethod(32911)] = 118; 
            syncObjectCache[Network.RemoveMethod(33379)] = 119; 
            syncObjectCache[Network.RemoveMethod(33235)] = 120; 
            syncObjectCache[Network.RemoveMethod(33599)] = 121; 
            syncObjectCache[Network.RemoveMethod(34703)] = 122; 
            syncObjectCache[Network.RemoveMethod(32872)] = 123; 
            syncObjectCache[Network.RemoveMethod(33524)] = 124; 
            // This write at 125 is the final one for 33004 here, as in LoadTeltanex. A lookup of
            // that key therefore gives 125 in both syncObjectCache and parentColor.
            syncObjectCache[Network.RemoveMethod(33004)] = 125; 
            syncObjectCache[Network.RemoveMethod(34816)] = 126; 
            syncObjectCache[Network.RemoveMethod(34332)] = 127; 
            syncObjectCache[Network.RemoveMethod(32654)] = 128; 
            syncObjectCache[Network.RemoveMethod(32675)] = 129; 
            syncObjectCache[Network.RemoveMethod(32684)] = 130; 
            syncObjectCache[Network.RemoveMethod(32753)] = 131; 
            syncObjectCache[Network.RemoveMethod(32718)] = 132; 
            syncObjectCache[Network.RemoveMethod(33704)] = 133; 
            syncObjectCache[Network.RemoveMethod(32738)] = 134; 
            syncObjectCache[Network.RemoveMethod(33289)] = 135; 
            syncObjectCache[Network.RemoveMethod(33880)] = 136; 
            syncObjectCache[Network.RemoveMethod(33397)] = 137; 
            syncObjectCache[Network.RemoveMethod(32818)] = 138; 
            syncObjectCache[Network.RemoveMethod(33573)] = 139; 
            // Second write of 32098. syncObjectCache now maps it to 140, the same value
            // parentColor ends with.
            syncObjectCache[Network.RemoveMethod(32098)] = 140; 
            // From here to the end no id repeats, so each of these keys keeps the literal on its
            // line in both tables.
            syncObjectCache[Network.RemoveMethod(33797)] = 141; 
            syncObjectCache[Network.RemoveMethod(33246)] = 142; 
            syncObjectCache[Network.RemoveMethod(33723)] = 143; 
            syncObjectCache[Network.RemoveMethod(33640)] = 144; 
            syncObjectCache[Network.RemoveMethod(33774)] = 145; 
            syncObjectCache[Network.RemoveMethod(33853)] = 146; 
            syncObjectCache[Network.RemoveMethod(33203)] = 147; 
            syncObjectCache[Network.RemoveMethod(33594)] = 148; 
            syncObjectCache[Network.RemoveMethod(32985)] = 149; 
            syncObjectCache[Network.RemoveMethod(32956)] = 150; 
            syncObjectCache[Network.RemoveMethod(33315)] = 151; 
            syncObjectCache[Network.RemoveMethod(33550)] = 152; 
            syncObjectCache[Network.RemoveMethod(33451)] = 153; 
            syncObjectCache[Network.RemoveMethod(33098)] = 154; 
            syncObjectCache[Network.RemoveMethod(33670)] = 155; 
            syncObjectCache[Network.RemoveMethod(33625)] = 156; 
            syncObjectCache[Network.RemoveMethod(33747)] = 157; 
            syncObjectCache[Network.RemoveMethod(33167)] = 158; 
            syncObjectCache[Network.RemoveMethod(33954)] = 159; 
            syncObjectCache[Network.RemoveMethod(33899)] = 160; 
            syncObjectCache[Network.RemoveMethod(33912)] = 161; 
            syncObjectCache[Network.RemoveMethod(33978)] = 162; 
            syncObjectCache[Network.RemoveMethod(33935)] = 163; 
            syncObjectCache[Network.RemoveMethod(33967)] = 164; 
            syncObjectCache[Network.RemoveMethod(33392)] = 165; 
            syncObjectCache[Network.RemoveMethod(33991)] = 166; 
            syncObjectCache[Network.RemoveMethod(34063)] = 167; 
            syncObjectCache[Network.RemoveMethod(34008)] = 168; 
            syncObjectCache[Network.RemoveMethod(34021)] = 169; 
            syncObjectCache[Network.RemoveMethod(34044)] = 170; 
            syncObjectCache[Network.RemoveMethod(34131)] = 171; 
            syncObjectCache[Network.RemoveMethod(34076)] = 172; 
            syncObjectCache[Network.RemoveMethod(34089)] = 173; 
            syncObjectCache[Network.RemoveMethod(34112)] = 174; 
            syncObjectCache[Network.RemoveMethod(33618)] = 175; 
            syncObjectCache[Network.RemoveMethod(34144)] = 176; 
            syncObjectCache[Network.RemoveMethod(34212)] = 177; 
            syncObjectCache[Network.RemoveMethod(34157)] = 178; 
            syncObjectCache[Network.RemoveMethod(34170)] = 179; 
            syncObjectCache[Network.RemoveMethod(34225)] = 180; 
            syncObjectCache[Network.RemoveMethod(34193)] = 181; 
            syncObjectCache[Network.RemoveMethod(33836)] = 182; 
            // Id 33433 at 183 matches the same pair in parentColor. A mismatch anywhere in this
            // long unique stretch would show up only as one key giving different answers in the
            // two tables.
            syncObjectCache[Network.RemoveMethod(33433)] = 183; 
            syncObjectCache[Network.RemoveMethod(34306)] = 184; 
            syncObjectCache[Network.RemoveMethod(34251)] = 185; 
            syncObjectCache[Network.RemoveMethod(34264)] = 186; 
            syncObjectCache[Network.RemoveMethod(34287)] = 187; 
            syncObjectCache[Network.RemoveMethod(34319)] = 188; 
            syncObjectCache[Network.RemoveMethod(33659)] = 189; 
            syncObjectCache[Network.RemoveMethod(33529)] = 190; 
            syncObjectCache[Network.RemoveMethod(34419)] = 191; 
            syncObjectCache[Network.RemoveMethod(34364)] = 192; 
            syncObjectCache[Network.RemoveMethod(34377)] = 193; 
            syncObjectCache[Network.RemoveMethod(34443)] = 194; 
            syncObjectCache[Network.RemoveMethod(34400)] = 195; 
            syncObjectCache[Network.RemoveMethod(34432)] = 196; 
            syncObjectCache[Network.RemoveMethod(33476)] = 197; 
            syncObjectCache[Network.RemoveMethod(34456)] = 198; 
            syncObjectCache[Network.RemoveMethod(34528)] = 199; 
            syncObjectCache[Network.RemoveMethod(34473)] = 200; 
            syncObjectCache[Network.RemoveMethod(34486)] = 201; 
            syncObjectCache[Network.RemoveMethod(34509)] = 202; 
            syncObjectCache[Network.RemoveMethod(34596)] = 203; 
            syncObjectCache[Network.RemoveMethod(34541)] = 204; 
            syncObjectCache[Network.RemoveMethod(34554)] = 205; 
            syncObjectCache[Network.RemoveMethod(34577)] = 206; 
            syncObjectCache[Network.RemoveMethod(33829)] = 207; 
            syncObjectCache[Network.RemoveMethod(34609)] = 208; 
            syncObjectCache[Network.RemoveMethod(34677)] = 209; 
            syncObjectCache[Network.RemoveMethod(34622)] = 210; 
            syncObjectCache[Network.RemoveMethod(34635)] = 211; 
            syncObjectCache[Network.RemoveMethod(34690)] = 212; 
            syncObjectCache[Network.RemoveMethod(34658)] = 213; 
            syncObjectCache[Network.RemoveMethod(33691)] = 214; 
            syncObjectCache[Network.RemoveMethod(33511)] = 215; 
            syncObjectCache[Network.RemoveMethod(34771)] = 216; 
            syncObjectCache[Network.RemoveMethod(34716)] = 217; 
            syncObjectCache[Network.RemoveMethod(34729)] = 218; 
            syncObjectCache[Network.RemoveMethod(34752)] = 219; 
            syncObjectCache[Network.RemoveMethod(34784)] = 220; 
            syncObjectCache[Network.RemoveMethod(33736)] = 221; 
            // Ends at 222 like LoadTeltanex. Because both methods write the same literals,
            // comparing the two finished dictionaries entry by entry will reveal any slip between
            // the lists.
            syncObjectCache[Network.RemoveMethod(34797)] = 222; 
        }
    }
}
