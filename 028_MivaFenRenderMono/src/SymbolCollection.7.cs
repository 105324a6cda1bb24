/*
 * Fills the shared static lookup activeContainer, which maps strings to small integer indices.
 * DisconnectIcon builds a new Dictionary<string, int>. Each key is the string that
 * ConfigConverter.ProcessDrive returns for a numeric argument, and each value is that entry's
 * position in the sequence, counting from 0 to 222. Keys are stored with the indexer, so a
 * repeated key replaces the earlier value and does not throw. Any code in the partial class that
 * reads activeContainer sees the finished table only after this method has run.
 */
using System.Collections.Generic; 
 
namespace MivaFen.Render.Mono 
{ 
internal partial class SymbolCollection :  BitmapFactory 
{ 
        /// <summary>
        /// Rebuilds the lookup from scratch on every call, so calling it again gives the same
        /// mapping. The result is not returned; it is left in the static field. It takes no
        /// arguments and has no branches, so its only failure paths are exceptions raised by
        /// ProcessDrive or by the dictionary itself. For example, Dictionary throws
        /// ArgumentNullException if ProcessDrive returns null for any argument.
        /// </summary>
        private static void DisconnectIcon()  
        { 
            // Assigns a new instance instead of clearing the old one. Any reference to the
            // previous dictionary held elsewhere keeps its old contents, and readers of the field
            // see an empty table until the assignments below finish. The dictionary uses the
            // default string comparer, so keys that differ only in case are separate entries.
            activeContainer = new Dictionary<string, int>();  
            // The integer passed to ProcessDrive only selects the key string, and the value on the
            // right is the index stored for it. Values rise by exactly one per line in source
            // order, so a key's index is its position in this sequence and not its argument. The
            // arguments are not sorted; for example, 28992 appears at index 56, after much larger
            // arguments.
            activeContainer[ConfigConverter.ProcessDrive(29062)]  =  0; 
 activeContainer[ConfigConverter.ProcessDrive(29073)]  =  1; 
 activeContainer[ConfigConverter.ProcessDrive(29086)]  =  2; 
 activeContainer[ConfigConverter.ProcessDrive(29103)]  =  3; 
 activeContainer[ConfigConverter.ProcessDrive(29124)]  =  4; 
 activeContainer[ConfigConverter.ProcessDrive(29137)]  =  5; 
 activeContainer[ConfigConverter.ProcessDrive(29152)]  =  6; 
 activeContainer[ConfigConverter.ProcessDrive(29932)]  =  7; 
 activeContainer[ConfigConverter.ProcessDrive(29192)]  =  8; 
 activeContainer[ConfigConverter.ProcessDrive(29211)]  =  9; 
 activeContainer[ConfigConverter.ProcessDrive(29232)]  =  10; 
 activeContainer[ConfigConverter.ProcessDrive(29249)]  =  11; 
 activeContainer[ConfigConverter.ProcessDrive(29258)]  =  12; 
 // The argument 29269 is used again further down with index 140. If ProcessDrive returns the same
 // string both times, the later assignment replaces this one and the lookup ends with 140, not 13,
 // for that key.
 activeContainer[ConfigConverter.ProcessDrive(29269)]  =  13; 
 activeContainer[ConfigConverter.ProcessDrive(29282)]  =  14; 
 activeContainer[ConfigConverter.ProcessDrive(29295)]  =  15; 
 activeContainer[ConfigConverter.ProcessDrive(29306)]  =  16; 
 activeContainer[ConfigConverter.ProcessDrive(29315)]  =  17; 
 activeContainer[ConfigConverter.ProcessDrive(29322)]  =  18; 
 activeContainer[ConfigConverter.ProcessDrive(29329)]  =  19; 
 activeContainer[ConfigConverter.ProcessDrive(29340)]  =  20; 
 activeContainer[ConfigConverter.ProcessDrive(29349)]  =  21; 
 activeContainer[ConfigConverter.ProcessDrive(29358)]  =  22; 
 activeContainer[ConfigConverter.ProcessDrive(29365)]  =  23; 
 activeContainer[ConfigConverter.ProcessDrive(29376)]  =  24; 
 activeContainer[ConfigConverter.ProcessDrive(29387)]  =  25; 
 activeContainer[ConfigConverter.ProcessDrive(29396)]  =  26; 
 activeContainer[ConfigConverter.ProcessDrive(29407)]  =  27; 
 activeContainer[ConfigConverter.ProcessDrive(29426)]  =  28; 
 activeContainer[ConfigConverter.ProcessDrive(29435)]  =  29; 
 activeContainer[ConfigConverter.ProcessDrive(29446)]  =  30; 
 activeContainer[ConfigConverter.ProcessDrive(29461)]  =  31; 
 activeContainer[ConfigConverter.ProcessDrive(29478)]  =  32; 
 // From here up to index 59, the arguments mostly step by 3, from 29483 to 29558. The indices
 // still simply count up one per line, so inserting or removing a line shifts every later index by
 // one. Code that depends on a particular index would then get a different key.
 activeContainer[ConfigConverter.ProcessDrive(29483)]  =  33; 
 activeContainer[ConfigConverter.ProcessDrive(29486)]  =  34; 
 activeContainer[ConfigConverter.ProcessDrive(29489)]  =  35; 
 activeContainer[ConfigConverter.ProcessDrive(29492)]  =  36; 
 activeContainer[ConfigConverter.ProcessDrive(29495)]  =  37; 
 activeContainer[ConfigConverter.ProcessDrive(29498)]  =  38; 
 activeContainer[ConfigConverter.ProcessDrive(29501)]  =  39; 
 activeContainer[ConfigConverter.ProcessDrive(29504)]  =  40; 
 activeContainer[ConfigConverter.ProcessDrive(29507)]  =  41; 
 activeContainer[ConfigConverter.ProcessDrive(29510)]  =  42; 
 activeContainer[ConfigConverter.ProcessDrive(29513)]  =  43; 
 activeContainer[ConfigConverter.ProcessDrive(29516)]  =  44; 
 activeContainer[ConfigConverter.ProcessDrive(29519)]  =  45; 
 activeContainer[ConfigConverter.ProcessDrive(29522)]  =  46; 
 activeContainer[ConfigConverter.ProcessDrive(29525)]  =  47; 
 activeContainer[ConfigConverter.ProcessDrive(29528)]  =  48; 
 activeContainer[ConfigConverter.ProcessDrive(29531)]  =  49; 
 activeContainer[ConfigConverter.ProcessDrive(29534)]  =  50; 
 activeContainer[ConfigConverter.ProcessDrive(29537)]  =  51; 
 activeContainer[ConfigConverter.ProcessDrive(29540)]  =  52; 
 activeContainer[ConfigConverter.ProcessDrive(29543)]  =  53; 
 activeContainer[ConfigConverter.ProcessDrive(29546)]  =  54; 
 activeContainer[ConfigConverter.ProcessDrive(29549)]  =  55; 
 // Arguments below 29062, such as 28992, 29001, 29010, 28998, 28995, 29004 and 29007, are spread
 // between the indices 56 and 89 rather than grouped. Moving one of these lines changes the index
 // of that key and of every line after it.
 activeContainer[ConfigConverter.ProcessDrive(28992)]  =  56; 
 activeContainer[ConfigConverter.ProcessDrive(29552)]  =  57; 
 activeContainer[ConfigConverter.ProcessDrive(29555)]  =  58; 
 activeContainer[ConfigConverter.ProcessDrive(29558)]  =  59; 
 activeContainer[ConfigConverter.ProcessDrive(29581)]  =  60; 
 activeContainer[ConfigConverter.ProcessDrive(29600)]  =  61; 
 activeContainer[ConfigConverter.ProcessDrive(29625)]  =  62; 
 activeContainer[ConfigConverter.ProcessDrive(29648)]  =  63; 
 activeContainer[ConfigConverter.ProcessDrive(30354)]  =  64; 
 activeContainer[ConfigConverter.ProcessDrive(29688)]  =  65; 
 activeContainer[ConfigConverter.ProcessDrive(29691)]  =  66; 
 activeContainer[ConfigConverter.ProcessDrive(29001)]  =  67; 
 activeContainer[ConfigConverter.ProcessDrive(29694)]  =  68; 
 activeContainer[ConfigConverter.ProcessDrive(29697)]  =  69; 
 activeContainer[ConfigConverter.ProcessDrive(29700)]  =  70; 
 activeContainer[ConfigConverter.ProcessDrive(29703)]  =  71; 
 activeContainer[ConfigConverter.ProcessDrive(29010)]  =  72; 
 activeContainer[ConfigConverter.ProcessDrive(29706)]  =  73; 
 activeContainer[ConfigConverter.ProcessDrive(29709)]  =  74; 
 activeContainer[ConfigConverter.ProcessDrive(29712)]  =  75; 
 activeContainer[ConfigConverter.ProcessDrive(28998)]  =  76; 
 activeContainer[ConfigConverter.ProcessDrive(28995)]  =  77; 
 activeContainer[ConfigConverter.ProcessDrive(29715)]  =  78; 
 activeContainer[ConfigConverter.ProcessDrive(29718)]  =  79; 
 activeContainer[ConfigConverter.ProcessDrive(29721)]  =  80; 
 activeContainer[ConfigConverter.ProcessDrive(29724)]  =  81; 
 activeContainer[ConfigConverter.ProcessDrive(29727)]  =  82; 
 activeContainer[ConfigConverter.ProcessDrive(29730)]  =  83; 
 activeContainer[ConfigConverter.ProcessDrive(29733)]  =  84; 
 activeContainer[ConfigConverter.ProcessDrive(29736)]  =  85; 
 activeContainer[ConfigConverter.ProcessDrive(29004)]  =  86; 
 activeContainer[ConfigConverter.ProcessDrive(29739)]  =  87; 
 activeContainer[ConfigConverter.ProcessDrive(29742)]  =  88; 
 activeContainer[ConfigConverter.ProcessDrive(29007)]  =  89; 
 activeContainer[ConfigConverter.ProcessDrive(29745)]  =  90; 
 activeContainer[ConfigConverter.ProcessDrive(29748)]  =  91; 
 activeContainer[ConfigConverter.ProcessDrive(29767)]  =  92; 
 activeContainer[ConfigConverter.ProcessDrive(29774)]  =  93; 
 activeContainer[ConfigConverter.ProcessDrive(29795)]  =  94; 
 // The argument 30166 is passed at indices 95, 97, 109, 111, 112, 117 and 125. Because the indexer
 // overwrites, the entry for that key holds only the last value assigned, 125, as long as
 // ProcessDrive returns the same string each time. Indices 95, 97, 109, 111, 112 and 117 then have
 // no key of their own.
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  95; 
 // 36140 is the largest argument in the table and sits between two uses of 30166. Its index is 96,
 // given only by its position in the sequence.
 activeContainer[ConfigConverter.ProcessDrive(36140)]  =  96; 
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  97; 
 activeContainer[ConfigConverter.ProcessDrive(30179)]  =  98; 
 activeContainer[ConfigConverter.ProcessDrive(29887)]  =  99; 
 activeContainer[ConfigConverter.ProcessDrive(30208)]  =  100; 
 activeContainer[ConfigConverter.ProcessDrive(30289)]  =  101; 
 activeContainer[ConfigConverter.ProcessDrive(30086)]  =  102; 
 activeContainer[ConfigConverter.ProcessDrive(30099)]  =  103; 
 activeContainer[ConfigConverter.ProcessDrive(30376)]  =  104; 
 activeContainer[ConfigConverter.ProcessDrive(30306)]  =  105; 
 activeContainer[ConfigConverter.ProcessDrive(31400)]  =  106; 
 activeContainer[ConfigConverter.ProcessDrive(30007)]  =  107; 
 activeContainer[ConfigConverter.ProcessDrive(30608)]  =  108; 
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  109; 
 activeContainer[ConfigConverter.ProcessDrive(31513)]  =  110; 
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  111; 
 // Two assignments in a row to the same key leave only this one, 112, until the later lines for
 // 30166 replace it again. An assignment only has a lasting effect when no later line gives the
 // same key.
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  112; 
 activeContainer[ConfigConverter.ProcessDrive(29669)]  =  113; 
 activeContainer[ConfigConverter.ProcessDrive(29171)]  =  114; 
 activeContainer[ConfigConverter.ProcessDrive(29955)]  =  115; 
 activeContainer[ConfigConverter.ProcessDrive(30233)]  =  116; 
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  117; 
 activeContainer[ConfigConverter.ProcessDrive(30073)]  =  118; 
 activeContainer[ConfigConverter.ProcessDrive(30541)]  =  119; 
 activeContainer[ConfigConverter.ProcessDrive(30397)]  =  120; 
 activeContainer[ConfigConverter.ProcessDrive(30761)]  =  121; 
 activeContainer[ConfigConverter.ProcessDrive(31865)]  =  122; 
 activeContainer[ConfigConverter.ProcessDrive(30034)]  =  123; 
 activeContainer[ConfigConverter.ProcessDrive(30686)]  =  124; 
 // This is the last use of argument 30166, so 125 is the value that stays for that key once the
 // method returns.
 activeContainer[ConfigConverter.ProcessDrive(30166)]  =  125; 
 activeContainer[ConfigConverter.ProcessDrive(31978)]  =  126; 
 activeContainer[ConfigConverter.ProcessDrive(31494)]  =  127; 
 activeContainer[ConfigConverter.ProcessDrive(29816)]  =  128; 
 activeContainer[ConfigConverter.ProcessDrive(29837)]  =  129; 
 activeContainer[ConfigConverter.ProcessDrive(29846)]  =  130; 
 activeContainer[ConfigConverter.ProcessDrive(29915)]  =  131; 
 activeContainer[ConfigConverter.ProcessDrive(29880)]  =  132; 
 activeContainer[ConfigConverter.ProcessDrive(30866)]  =  133; 
 activeContainer[ConfigConverter.ProcessDrive(29900)]  =  134; 
 activeContainer[ConfigConverter.ProcessDrive(30451)]  =  135; 
 activeContainer[ConfigConverter.ProcessDrive(31042)]  =  136; 
 activeContainer[ConfigConverter.ProcessDrive(30559)]  =  137; 
 activeContainer[ConfigConverter.ProcessDrive(29980)]  =  138; 
 activeContainer[ConfigConverter.ProcessDrive(30735)]  =  139; 
 // This reuses argument 29269, which first appeared at index 13. Running later, it replaces that
 // entry with 140, so a lookup of that key gives 140.
 activeContainer[ConfigConverter.ProcessDrive(29269)]  =  140; 
 activeContainer[ConfigConverter.ProcessDrive(30959)]  =  141; 
 activeContainer[ConfigConverter.ProcessDrive(30408)]  =  142; 
 activeContainer[ConfigConverter.ProcessDrive(30885)]  =  143; 
 activeContainer[ConfigConverter.ProcessDrive(30802)]  =  144; 
 activeContainer[ConfigConverter.ProcessDrive(30936)]  =  145; 
 activeContainer[ConfigConverter.ProcessDrive(31015)]  =  146; 
 activeContainer[ConfigConverter.ProcessDrive(30365)]  =  147; 
 activeContainer[ConfigConverter.ProcessDrive(30756)]  =  148; 
 activeContainer[ConfigConverter.ProcessDrive(30147)]  =  149; 
 activeContainer[ConfigConverter.ProcessDrive(30118)]  =  150; 
 activeContainer[ConfigConverter.ProcessDrive(30477)]  =  151; 
 activeContainer[ConfigConverter.ProcessDrive(30712)]  =  152; 
 activeContainer[ConfigConverter.ProcessDrive(30613)]  =  153; 
 activeContainer[ConfigConverter.ProcessDrive(30260)]  =  154; 
 activeContainer[ConfigConverter.ProcessDrive(30832)]  =  155; 
 activeContainer[ConfigConverter.ProcessDrive(30787)]  =  156; 
 activeContainer[ConfigConverter.ProcessDrive(30909)]  =  157; 
 activeContainer[ConfigConverter.ProcessDrive(30329)]  =  158; 
 // Arguments in this range are mostly in the 31000s but in no simple order. Each line still adds
 // or replaces one key with the next index, and a repeated string replaces an earlier entry
 // without raising an error.
 activeContainer[ConfigConverter.ProcessDrive(31116)]  =  159; 
 activeContainer[ConfigConverter.ProcessDrive(31061)]  =  160; 
 activeContainer[ConfigConverter.ProcessDrive(31074)]  =  161; 
 activeContainer[ConfigConverter.ProcessDrive(31140)]  =  162; 
 activeContainer[ConfigConverter.ProcessDrive(31097)]  =  163; 
 activeContainer[ConfigConverter.ProcessDrive(31129)]  =  164; 
 activeContainer[ConfigConverter.ProcessDrive(30554)]  =  165; 
 activeContainer[ConfigConverter.ProcessDrive(31153)]  =  166; 
 activeContainer[ConfigConverter.ProcessDrive(31225)]  =  167; 
 activeContainer[ConfigConverter.ProcessDrive(31170)]  =  168; 
 activeContainer[ConfigConverter.ProcessDrive(31183)]  =  169; 
 activeContainer[ConfigConverter.ProcessDrive(31206)]  =  170; 
 activeContainer[ConfigConverter.ProcessDrive(31293)]  =  171; 
 activeContainer[ConfigConverter.ProcessDrive(31238)]  =  172; 
 activeContainer[ConfigConverter.ProcessDrive(31251)]  =  173; 
 activeContainer[ConfigConverter.ProcessDrive(31274)]  =  174; 
 activeContainer[ConfigConverter.ProcessDrive(30780)]  =  175; 
 activeContainer[ConfigConverter.ProcessDrive(31306)]  =  176; 
 activeContainer[ConfigConverter.ProcessDrive(31374)]  =  177; 
 activeContainer[ConfigConverter.ProcessDrive(31319)]  =  178; 
 activeContainer[ConfigConverter.ProcessDrive(31332)]  =  179; 
 activeContainer[ConfigConverter.ProcessDrive(31387)]  =  180; 
 activeContainer[ConfigConverter.ProcessDrive(31355)]  =  181; 
 activeContainer[ConfigConverter.ProcessDrive(30998)]  =  182; 
 activeContainer[ConfigConverter.ProcessDrive(30595)]  =  183; 
 activeContainer[ConfigConverter.ProcessDrive(31468)]  =  184; 
 activeContainer[ConfigConverter.ProcessDrive(31413)]  =  185; 
 activeContainer[ConfigConverter.ProcessDrive(31426)]  =  186; 
 activeContainer[ConfigConverter.ProcessDrive(31449)]  =  187; 
 activeContainer[ConfigConverter.ProcessDrive(31481)]  =  188; 
 // Any two arguments for which ProcessDrive returns equal strings act like the 30166 case. The
 // later index wins and the earlier index has no key that maps to it. The count of distinct keys
 // can therefore be below 223.
 activeContainer[ConfigConverter.ProcessDrive(30821)]  =  189; 
 activeContainer[ConfigConverter.ProcessDrive(30691)]  =  190; 
 activeContainer[ConfigConverter.ProcessDrive(31581)]  =  191; 
 activeContainer[ConfigConverter.ProcessDrive(31526)]  =  192; 
 activeContainer[ConfigConverter.ProcessDrive(31539)]  =  193; 
 activeContainer[ConfigConverter.ProcessDrive(31605)]  =  194; 
 activeContainer[ConfigConverter.ProcessDrive(31562)]  =  195; 
 activeContainer[ConfigConverter.ProcessDrive(31594)]  =  196; 
 activeContainer[ConfigConverter.ProcessDrive(30638)]  =  197; 
 activeContainer[ConfigConverter.ProcessDrive(31618)]  =  198; 
 activeContainer[ConfigConverter.ProcessDrive(31690)]  =  199; 
 activeContainer[ConfigConverter.ProcessDrive(31635)]  =  200; 
 activeContainer[ConfigConverter.ProcessDrive(31648)]  =  201; 
 activeContainer[ConfigConverter.ProcessDrive(31671)]  =  202; 
 activeContainer[ConfigConverter.ProcessDrive(31758)]  =  203; 
 activeContainer[ConfigConverter.ProcessDrive(31703)]  =  204; 
 activeContainer[ConfigConverter.ProcessDrive(31716)]  =  205; 
 activeContainer[ConfigConverter.ProcessDrive(31739)]  =  206; 
 activeContainer[ConfigConverter.ProcessDrive(30991)]  =  207; 
 activeContainer[ConfigConverter.ProcessDrive(31771)]  =  208; 
 activeContainer[ConfigConverter.ProcessDrive(31839)]  =  209; 
 activeContainer[ConfigConverter.ProcessDrive(31784)]  =  210; 
 activeContainer[ConfigConverter.ProcessDrive(31797)]  =  211; 
 activeContainer[ConfigConverter.ProcessDrive(31852)]  =  212; 
 activeContainer[ConfigConverter.ProcessDrive(31820)]  =  213; 
 activeContainer[ConfigConverter.ProcessDrive(30853)]  =  214; 
 activeContainer[ConfigConverter.ProcessDrive(30673)]  =  215; 
 activeContainer[ConfigConverter.ProcessDrive(31933)]  =  216; 
 activeContainer[ConfigConverter.ProcessDrive(31878)]  =  217; 
 activeContainer[ConfigConverter.ProcessDrive(31891)]  =  218; 
 activeContainer[ConfigConverter.ProcessDrive(31914)]  =  219; 
 activeContainer[ConfigConverter.ProcessDrive(31946)]  =  220; 
 activeContainer[ConfigConverter.ProcessDrive(30898)]  =  221; 
 // 222 is the highest value stored. Together with the starting 0, this means every index stored in
 // the lookup is in the range 0 to 222. A value only survives if no later line reuses its key.
 activeContainer[ConfigConverter.ProcessDrive(31959)]  =  222; 
        } 
} 
} 
