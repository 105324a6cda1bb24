/*
 * Builds a string-to-integer lookup table held in the static field windowHandle of ViewSettings.
 * FreeDockingPane replaces that field with a fresh Dictionary<string, int>. It then asks
 * ProcessEditor.RebuildConfig for one string per statement and stores it under a running index
 * from 0 to 222, so a statement's position in the list becomes the integer a lookup returns for
 * that string. Because the field is shared static state, every caller of the class reads whatever
 * table the most recent call built. The entries listed here appear only once FreeDockingPane has
 * run, and the method's whole effect is that new field value.
 */
namespace SeldaZo {
    using System.Windows;
    using System.Resources;
    using System.Xml.Schema;
    using System.Windows.Markup;
    using System.Collections.Generic;

    internal partial class ViewSettings : DomainToken
    {
        /// <summary>
        /// Rebuilds the table from scratch on each call. It never reads or merges the previous
        /// dictionary, so any entries other code added to the old one are gone once the field is
        /// reassigned. The method is private and static, so it needs no instance and only code
        /// inside ViewSettings can call it.
        /// </summary>
        private static void FreeDockingPane() {
            // The field is assigned before any entry is added. Code that reads windowHandle while
            // the fill is running, or after one of the calls below throws, therefore sees a partly
            // filled table rather than the previous one. No comparer is passed, so keys match by
            // exact, case-sensitive ordinal string content.
            windowHandle = new Dictionary<string, int>(); 
            // Each line stores the string returned for one integer argument under the next index.
            // The indexer setter is used instead of Add, so an equal key arriving later replaces
            // the stored value instead of throwing. A null key still throws ArgumentNullException
            // and stops the fill at that line. Values start at 0 and rise by one per line, so each
            // value equals the statement's zero-based position in the list.
            windowHandle[ProcessEditor.RebuildConfig(31891)] = 0; 
            windowHandle[ProcessEditor.RebuildConfig(31902)] = 1; 
            windowHandle[ProcessEditor.RebuildConfig(31915)] = 2; 
            windowHandle[ProcessEditor.RebuildConfig(31932)] = 3; 
            windowHandle[ProcessEditor.RebuildConfig(31953)] = 4; 
            windowHandle[ProcessEditor.RebuildConfig(31966)] = 5; 
            windowHandle[ProcessEditor.RebuildConfig(31981)] = 6; 
            windowHandle[ProcessEditor.RebuildConfig(32770)] = 7; 
            windowHandle[ProcessEditor.RebuildConfig(32021)] = 8; 
            windowHandle[ProcessEditor.RebuildConfig(32040)] = 9; 
            windowHandle[ProcessEditor.RebuildConfig(32061)] = 10; 
            windowHandle[ProcessEditor.RebuildConfig(32078)] = 11; 
            windowHandle[ProcessEditor.RebuildConfig(32087)] = 12; 
            // Argument 32098 stores 13 here and appears again further down with 140. If
            // RebuildConfig returns equal strings for equal arguments, the later line overwrites
            // this one and a lookup yields 140, not 13.
            windowHandle[ProcessEditor.RebuildConfig(32098)] = 13; 
            windowHandle[ProcessEditor.RebuildConfig(32111)] = 14; 
            windowHandle[ProcessEditor.RebuildConfig(32124)] = 15; 
            windowHandle[ProcessEditor.RebuildConfig(32135)] = 16; 
            windowHandle[ProcessEditor.RebuildConfig(32144)] = 17; 
            windowHandle[ProcessEditor.RebuildConfig(32151)] = 18; 
            windowHandle[ProcessEditor.RebuildConfig(32158)] = 19; 
            windowHandle[ProcessEditor.RebuildConfig(32169)] = 20; 
            windowHandle[ProcessEditor.RebuildConfig(32178)] = 21; 
            windowHandle[ProcessEditor.RebuildConfig(32187)] = 22; 
            windowHandle[ProcessEditor.RebuildConfig(32194)] = 23; 
            windowHandle[ProcessEditor.RebuildConfig(32205)] = 24; 
            windowHandle[ProcessEditor.RebuildConfig(32216)] = 25; 
            windowHandle[ProcessEditor.RebuildConfig(32225)] = 26; 
            windowHandle[ProcessEditor.RebuildConfig(32236)] = 27; 
            windowHandle[ProcessEditor.RebuildConfig(32255)] = 28; 
            windowHandle[ProcessEditor.RebuildConfig(32264)] = 29; 
            windowHandle[ProcessEditor.RebuildConfig(32275)] = 30; 
            windowHandle[ProcessEditor.RebuildConfig(32290)] = 31; 
            windowHandle[ProcessEditor.RebuildConfig(32307)] = 32; 
            windowHandle[ProcessEditor.RebuildConfig(32312)] = 33; 
            windowHandle[ProcessEditor.RebuildConfig(32315)] = 34; 
            windowHandle[ProcessEditor.RebuildConfig(32318)] = 35; 
            windowHandle[ProcessEditor.RebuildConfig(32321)] = 36; 
            windowHandle[ProcessEditor.RebuildConfig(32324)] = 37; 
            windowHandle[ProcessEditor.RebuildConfig(32327)] = 38; 
            windowHandle[ProcessEditor.RebuildConfig(32330)] = 39; 
            // The arguments do not rise with the stored index. This line passes 166, far below its
            // neighbours, yet stores 40, so each value comes only from statement order and never
            // from the argument.
            windowHandle[ProcessEditor.RebuildConfig(166)] = 40; 
            windowHandle[ProcessEditor.RebuildConfig(32333)] = 41; 
            windowHandle[ProcessEditor.RebuildConfig(32336)] = 42; 
            windowHandle[ProcessEditor.RebuildConfig(32339)] = 43; 
            windowHandle[ProcessEditor.RebuildConfig(32342)] = 44; 
            windowHandle[ProcessEditor.RebuildConfig(32345)] = 45; 
            windowHandle[ProcessEditor.RebuildConfig(32348)] = 46; 
            windowHandle[ProcessEditor.RebuildConfig(32351)] = 47; 
            windowHandle[ProcessEditor.RebuildConfig(32354)] = 48; 
            windowHandle[ProcessEditor.RebuildConfig(32357)] = 49; 
            windowHandle[ProcessEditor.RebuildConfig(32360)] = 50; 
            windowHandle[ProcessEditor.RebuildConfig(32363)] = 51; 
            windowHandle[ProcessEditor.RebuildConfig(32366)] = 52; 
            windowHandle[ProcessEditor.RebuildConfig(32369)] = 53; 
            // Argument 163 stores 54, again out of step with nearby arguments. Moving a statement
            // renumbers every entry after it, so inserting or reordering lines changes the
            // integers that existing strings map to.
            windowHandle[ProcessEditor.RebuildConfig(163)] = 54; 
            windowHandle[ProcessEditor.RebuildConfig(32372)] = 55; 
            windowHandle[ProcessEditor.RebuildConfig(32375)] = 56; 
            windowHandle[ProcessEditor.RebuildConfig(32378)] = 57; 
            windowHandle[ProcessEditor.RebuildConfig(32381)] = 58; 
            windowHandle[ProcessEditor.RebuildConfig(32384)] = 59; 
            windowHandle[ProcessEditor.RebuildConfig(32407)] = 60; 
            windowHandle[ProcessEditor.RebuildConfig(32426)] = 61; 
            windowHandle[ProcessEditor.RebuildConfig(32451)] = 62; 
            windowHandle[ProcessEditor.RebuildConfig(32474)] = 63; 
            // Argument 33192 stores 64. Arguments need not be unique or sorted for the table to
            // build; only the strings they yield decide whether a line adds a new entry or
            // replaces an existing one.
            windowHandle[ProcessEditor.RebuildConfig(33192)] = 64; 
            windowHandle[ProcessEditor.RebuildConfig(32514)] = 65; 
            windowHandle[ProcessEditor.RebuildConfig(32517)] = 66; 
            windowHandle[ProcessEditor.RebuildConfig(32520)] = 67; 
            // Argument 30634 here, and 31032 a few lines down, sit below the range of their
            // neighbours. They still follow the one-value-per-line rule and store 68 and 71.
            windowHandle[ProcessEditor.RebuildConfig(30634)] = 68; 
            windowHandle[ProcessEditor.RebuildConfig(32523)] = 69; 
            windowHandle[ProcessEditor.RebuildConfig(32526)] = 70; 
            windowHandle[ProcessEditor.RebuildConfig(31032)] = 71; 
            windowHandle[ProcessEditor.RebuildConfig(32529)] = 72; 
            windowHandle[ProcessEditor.RebuildConfig(32532)] = 73; 
            windowHandle[ProcessEditor.RebuildConfig(32535)] = 74; 
            windowHandle[ProcessEditor.RebuildConfig(32538)] = 75; 
            windowHandle[ProcessEditor.RebuildConfig(32541)] = 76; 
            windowHandle[ProcessEditor.RebuildConfig(32544)] = 77; 
            windowHandle[ProcessEditor.RebuildConfig(32547)] = 78; 
            windowHandle[ProcessEditor.RebuildConfig(32550)] = 79; 
            windowHandle[ProcessEditor.RebuildConfig(32553)] = 80; 
            windowHandle[ProcessEditor.RebuildConfig(32556)] = 81; 
            windowHandle[ProcessEditor.RebuildConfig(32559)] = 82; 
            windowHandle[ProcessEditor.RebuildConfig(32562)] = 83; 
            windowHandle[ProcessEditor.RebuildConfig(32565)] = 84; 
            windowHandle[ProcessEditor.RebuildConfig(32568)] = 85; 
            windowHandle[ProcessEditor.RebuildConfig(32571)] = 86; 
            windowHandle[ProcessEditor.RebuildConfig(32574)] = 87; 
            windowHandle[ProcessEditor.RebuildConfig(32577)] = 88; 
            windowHandle[ProcessEditor.RebuildConfig(32580)] = 89; 
            windowHandle[ProcessEditor.RebuildConfig(32583)] = 90; 
            windowHandle[ProcessEditor.RebuildConfig(32586)] = 91; 
            windowHandle[ProcessEditor.RebuildConfig(32605)] = 92; 
            windowHandle[ProcessEditor.RebuildConfig(32612)] = 93; 
            windowHandle[ProcessEditor.RebuildConfig(32633)] = 94; 
            // Argument 33004 is passed seven times in this list, storing 95, 97, 109, 111, 112,
            // 117 and finally 125. If those calls return equal strings, each later line replaces
            // the earlier value. That key then maps to 125 after the method ends, and the
            // dictionary holds fewer than 223 entries.
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 95; 
            // Argument 38978 is the largest in the list and stores 96, which confirms that the
            // size of an argument has no bearing on the value it gets.
            windowHandle[ProcessEditor.RebuildConfig(38978)] = 96; 
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 97; 
            windowHandle[ProcessEditor.RebuildConfig(33017)] = 98; 
            windowHandle[ProcessEditor.RebuildConfig(32725)] = 99; 
            windowHandle[ProcessEditor.RebuildConfig(33046)] = 100; 
            windowHandle[ProcessEditor.RebuildConfig(33127)] = 101; 
            windowHandle[ProcessEditor.RebuildConfig(32924)] = 102; 
            windowHandle[ProcessEditor.RebuildConfig(32937)] = 103; 
            windowHandle[ProcessEditor.RebuildConfig(33214)] = 104; 
            windowHandle[ProcessEditor.RebuildConfig(33144)] = 105; 
            windowHandle[ProcessEditor.RebuildConfig(34238)] = 106; 
            windowHandle[ProcessEditor.RebuildConfig(32845)] = 107; 
            windowHandle[ProcessEditor.RebuildConfig(33446)] = 108; 
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 109; 
            windowHandle[ProcessEditor.RebuildConfig(34351)] = 110; 
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 111; 
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 112; 
            windowHandle[ProcessEditor.RebuildConfig(32495)] = 113; 
            windowHandle[ProcessEditor.RebuildConfig(32000)] = 114; 
            windowHandle[ProcessEditor.RebuildConfig(32793)] = 115; 
            windowHandle[ProcessEditor.RebuildConfig(33071)] = 116; 
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 117; 
            windowHandle[ProcessEditor.RebuildConfig(32911)] = 118; 
            windowHandle[ProcessEditor.RebuildConfig(33379)] = 119; 
            windowHandle[ProcessEditor.RebuildConfig(33235)] = 120; 
            windowHandle[ProcessEditor.RebuildConfig(33599)] = 121; 
            windowHandle[ProcessEditor.RebuildConfig(34703)] = 122; 
            windowHandle[ProcessEditor.RebuildConfig(32872)] = 123; 
            windowHandle[ProcessEditor.RebuildConfig(33524)] = 124; 
            // This is the last use of argument 33004. If its strings are equal, 125 is the value a
            // lookup on that key returns.
            windowHandle[ProcessEditor.RebuildConfig(33004)] = 125; 
            windowHandle[ProcessEditor.RebuildConfig(34816)] = 126; 
            windowHandle[ProcessEditor.RebuildConfig(34332)] = 127; 
            windowHandle[ProcessEditor.RebuildConfig(32654)] = 128; 
            windowHandle[ProcessEditor.RebuildConfig(32675)] = 129; 
            windowHandle[ProcessEditor.RebuildConfig(32684)] = 130; 
            windowHandle[ProcessEditor.RebuildConfig(32753)] = 131; 
            windowHandle[ProcessEditor.RebuildConfig(32718)] = 132; 
            windowHandle[ProcessEditor.RebuildConfig(33704)] = 133; 
            windowHandle[ProcessEditor.RebuildConfig(32738)] = 134; 
            windowHandle[ProcessEditor.RebuildConfig(33289)] = 135; 
            windowHandle[ProcessEditor.RebuildConfig(33880)] = 136; 
            windowHandle[ProcessEditor.RebuildConfig(33397)] = 137; 
            windowHandle[ProcessEditor.RebuildConfig(32818)] = 138; 
            windowHandle[ProcessEditor.RebuildConfig(33573)] = 139; 
            // Second use of argument 32098, storing 140. If the strings are equal, this replaces
            // the 13 stored near the top of the list.
            windowHandle[ProcessEditor.RebuildConfig(32098)] = 140; 
            windowHandle[ProcessEditor.RebuildConfig(33797)] = 141; 
            windowHandle[ProcessEditor.RebuildConfig(33246)] = 142; 
            windowHandle[ProcessEditor.RebuildConfig(33723)] = 143; 
            windowHandle[ProcessEditor.RebuildConfig(33640)] = 144; 
            windowHandle[ProcessEditor.RebuildConfig(33774)] = 145; 
            windowHandle[ProcessEditor.RebuildConfig(33853)] = 146; 
            windowHandle[ProcessEditor.RebuildConfig(33203)] = 147; 
            windowHandle[ProcessEditor.RebuildConfig(33594)] = 148; 
            windowHandle[ProcessEditor.RebuildConfig(32985)] = 149; 
            windowHandle[ProcessEditor.RebuildConfig(32956)] = 150; 
            windowHandle[ProcessEditor.RebuildConfig(33315)] = 151; 
            windowHandle[ProcessEditor.RebuildConfig(33550)] = 152; 
            windowHandle[ProcessEditor.RebuildConfig(33451)] = 153; 
            windowHandle[ProcessEditor.RebuildConfig(33098)] = 154; 
            windowHandle[ProcessEditor.RebuildConfig(33670)] = 155; 
            windowHandle[ProcessEditor.RebuildConfig(33625)] = 156; 
            windowHandle[ProcessEditor.RebuildConfig(33747)] = 157; 
            windowHandle[ProcessEditor.RebuildConfig(33167)] = 158; 
            windowHandle[ProcessEditor.RebuildConfig(33954)] = 159; 
            windowHandle[ProcessEditor.RebuildConfig(33899)] = 160; 
            windowHandle[ProcessEditor.RebuildConfig(33912)] = 161; 
            windowHandle[ProcessEditor.RebuildConfig(33978)] = 162; 
            windowHandle[ProcessEditor.RebuildConfig(33935)] = 163; 
            windowHandle[ProcessEditor.RebuildConfig(33967)] = 164; 
            windowHandle[ProcessEditor.RebuildConfig(33392)] = 165; 
            windowHandle[ProcessEditor.RebuildConfig(33991)] = 166; 
            windowHandle[ProcessEditor.RebuildConfig(34063)] = 167; 
            windowHandle[ProcessEditor.RebuildConfig(34008)] = 168; 
            windowHandle[ProcessEditor.RebuildConfig(34021)] = 169; 
            windowHandle[ProcessEditor.RebuildConfig(34044)] = 170; 
            windowHandle[ProcessEditor.RebuildConfig(34131)] = 171; 
            windowHandle[ProcessEditor.RebuildConfig(34076)] = 172; 
            windowHandle[ProcessEditor.RebuildConfig(34089)] = 173; 
            windowHandle[ProcessEditor.RebuildConfig(34112)] = 174; 
            windowHandle[ProcessEditor.RebuildConfig(33618)] = 175; 
            windowHandle[ProcessEditor.RebuildConfig(34144)] = 176; 
            windowHandle[ProcessEditor.RebuildConfig(34212)] = 177; 
            windowHandle[ProcessEditor.RebuildConfig(34157)] = 178; 
            windowHandle[ProcessEditor.RebuildConfig(34170)] = 179; 
            windowHandle[ProcessEditor.RebuildConfig(34225)] = 180; 
            windowHandle[ProcessEditor.RebuildConfig(34193)] = 181; 
            windowHandle[ProcessEditor.RebuildConfig(33836)] = 182; 
            windowHandle[ProcessEditor.RebuildConfig(33433)] = 183; 
            windowHandle[ProcessEditor.RebuildConfig(34306)] = 184; 
            windowHandle[ProcessEditor.RebuildConfig(34251)] = 185; 
            windowHandle[ProcessEditor.RebuildConfig(34264)] = 186; 
            windowHandle[ProcessEditor.RebuildConfig(34287)] = 187; 
            windowHandle[ProcessEditor.RebuildConfig(34319)] = 188; 
            windowHandle[ProcessEditor.RebuildConfig(33659)] = 189; 
            windowHandle[ProcessEditor.RebuildConfig(33529)] = 190; 
            windowHandle[ProcessEditor.RebuildConfig(34419)] = 191; 
            windowHandle[ProcessEditor.RebuildConfig(34364)] = 192; 
            windowHandle[ProcessEditor.RebuildConfig(34377)] = 193; 
            windowHandle[ProcessEditor.RebuildConfig(34443)] = 194; 
            windowHandle[ProcessEditor.RebuildConfig(34400)] = 195; 
            windowHandle[ProcessEditor.RebuildConfig(34432)] = 196; 
            windowHandle[ProcessEditor.RebuildConfig(33476)] = 197; 
            windowHandle[ProcessEditor.RebuildConfig(34456)] = 198; 
            windowHandle[ProcessEditor.RebuildConfig(34528)] = 199; 
            windowHandle[ProcessEditor.RebuildConfig(34473)] = 200; 
            windowHandle[ProcessEditor.RebuildConfig(34486)] = 201; 
            windowHandle[ProcessEditor.RebuildConfig(34509)] = 202; 
            windowHandle[ProcessEditor.RebuildConfig(34596)] = 203; 
            windowHandle[ProcessEditor.RebuildConfig(34541)] = 204; 
            windowHandle[ProcessEditor.RebuildConfig(34554)] = 205; 
            windowHandle[ProcessEditor.RebuildConfig(34577)] = 206; 
            windowHandle[ProcessEditor.RebuildConfig(33829)] = 207; 
            windowHandle[ProcessEditor.RebuildConfig(34609)] = 208; 
            windowHandle[ProcessEditor.RebuildConfig(34677)] = 209; 
            windowHandle[ProcessEditor.RebuildConfig(34622)] = 210; 
            windowHandle[ProcessEditor.RebuildConfig(34635)] = 211; 
            windowHandle[ProcessEditor.RebuildConfig(34690)] = 212; 
            windowHandle[ProcessEditor.RebuildConfig(34658)] = 213; 
            windowHandle[ProcessEditor.RebuildConfig(33691)] = 214; 
            windowHandle[ProcessEditor.RebuildConfig(33511)] = 215; 
            windowHandle[ProcessEditor.RebuildConfig(34771)] = 216; 
            windowHandle[ProcessEditor.RebuildConfig(34716)] = 217; 
            windowHandle[ProcessEditor.RebuildConfig(34729)] = 218; 
            windowHandle[ProcessEditor.RebuildConfig(34752)] = 219; 
            windowHandle[ProcessEditor.RebuildConfig(34784)] = 220; 
            windowHandle[ProcessEditor.RebuildConfig(33736)] = 221; 
            // Final entry, index 222. With all keys distinct the table holds 223 entries numbered
            // 0 through 222. Any string not produced by these calls is absent, so reading it
            // through the indexer throws KeyNotFoundException while TryGetValue returns false.
            windowHandle[ProcessEditor.RebuildConfig(34797)] = 222; 
        }
    }
}
