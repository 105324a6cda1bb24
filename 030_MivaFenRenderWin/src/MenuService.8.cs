/*
 * Builds a static lookup table that maps strings to small integer codes. PublishAddin creates a
 * new Dictionary<string, int>, stores it in the handler field, and fills it one entry at a time.
 * Each key is the string that BuilderDesigner.RebuildEmulator returns for a fixed integer, so the
 * key text comes from that method and only the integers appear here. Many codes get two keys,
 * which means two different strings resolve to the same code, while other codes get only one. The
 * field stays null until PublishAddin has run, so any lookup through handler depends on that call
 * coming first.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Both members shown are static. The table is therefore shared by every MenuService instance
    /// and by no single object, and filling it does not touch any instance state inherited from
    /// WindowTree.
    /// </summary>
    internal class MenuService : WindowTree
    {
        /// <summary>
        /// Maps each key string to its code. It holds null until PublishAddin assigns it. Each
        /// later call to PublishAddin replaces the whole dictionary instead of adding to the old
        /// one, so code that kept a reference to the earlier dictionary still sees the previous
        /// table.
        /// </summary>
        private static Dictionary<string, int> handler;
        /// <summary>
        /// Rebuilds the table from scratch on every call. The order of the assignments matters only
        /// where two entries produce the same key string. The indexer then overwrites the earlier
        /// value, so the later entry decides that key's code, whereas Dictionary.Add would have
        /// thrown on the repeat.
        /// </summary>
        private static void PublishAddin()
        {
            // The field points at the empty dictionary before any entry is added. Code that reads
            // handler while this method is still running sees only the entries written so far.
            handler = new Dictionary<string, int>();
            // Each entry uses the indexer, which inserts a new key or overwrites an existing one.
            // Lookups use the default string comparer, so matching is ordinal and case-sensitive.
            // If RebuildEmulator returned null, the indexer would throw ArgumentNullException.
            // Codes 0 and 1 each get a single key.
            handler[BuilderDesigner.RebuildEmulator(30069)] = 0;   
handler[BuilderDesigner.RebuildEmulator(30080)] = 1;   
// Codes 2, 4, 7, 10 and 13 each get two keys. For example, the string from RebuildEmulator(37171)
// and the string from RebuildEmulator(30093) both look up to 2. A caller that reads only the code
// cannot tell which of the two strings matched.
handler[BuilderDesigner.RebuildEmulator(37171)] = 2;   
handler[BuilderDesigner.RebuildEmulator(30093)] = 2;   
// Codes 3, 5, 6, 8, 9, 11 and 12 each have one key. Single and paired entries are mixed together,
// so code that reads this table cannot assume a fixed number of keys per code.
handler[BuilderDesigner.RebuildEmulator(30110)] = 3;   
handler[BuilderDesigner.RebuildEmulator(37190)] = 4;   
handler[BuilderDesigner.RebuildEmulator(30131)] = 4;   
handler[BuilderDesigner.RebuildEmulator(30144)] = 5;   
handler[BuilderDesigner.RebuildEmulator(30159)] = 6;   
handler[BuilderDesigner.RebuildEmulator(37213)] = 7;   
handler[BuilderDesigner.RebuildEmulator(30954)] = 7;   
handler[BuilderDesigner.RebuildEmulator(30199)] = 8;   
handler[BuilderDesigner.RebuildEmulator(30218)] = 9;   
handler[BuilderDesigner.RebuildEmulator(37230)] = 10;  
handler[BuilderDesigner.RebuildEmulator(30239)] = 10;  
handler[BuilderDesigner.RebuildEmulator(30256)] = 11;  
handler[BuilderDesigner.RebuildEmulator(30265)] = 12;  
handler[BuilderDesigner.RebuildEmulator(32002)] = 13;  
// The argument 30276 is passed again in the entry for 141 further down. If RebuildEmulator returns
// the same string for the same argument, that later assignment overwrites this one. The 30276 key
// then maps to 141, and 13 can be reached only through the key built from 32002.
handler[BuilderDesigner.RebuildEmulator(30276)] = 13;  
// Codes 14 through 31 form a run of single-key entries, one per code, in ascending order.
handler[BuilderDesigner.RebuildEmulator(30289)] = 14;  
handler[BuilderDesigner.RebuildEmulator(30302)] = 15;  
handler[BuilderDesigner.RebuildEmulator(30313)] = 16;  
handler[BuilderDesigner.RebuildEmulator(30322)] = 17;  
handler[BuilderDesigner.RebuildEmulator(30329)] = 18;  
handler[BuilderDesigner.RebuildEmulator(30336)] = 19;  
handler[BuilderDesigner.RebuildEmulator(30347)] = 20;  
handler[BuilderDesigner.RebuildEmulator(30356)] = 21;  
handler[BuilderDesigner.RebuildEmulator(30365)] = 22;  
handler[BuilderDesigner.RebuildEmulator(30372)] = 23;  
handler[BuilderDesigner.RebuildEmulator(30383)] = 24;  
handler[BuilderDesigner.RebuildEmulator(30394)] = 25;  
handler[BuilderDesigner.RebuildEmulator(30403)] = 26;  
handler[BuilderDesigner.RebuildEmulator(30414)] = 27;  
handler[BuilderDesigner.RebuildEmulator(30433)] = 28;  
handler[BuilderDesigner.RebuildEmulator(30442)] = 29;  
handler[BuilderDesigner.RebuildEmulator(30453)] = 30;  
handler[BuilderDesigner.RebuildEmulator(30468)] = 31;  
// From 32 through 58 every code is paired again. Usually an argument in the 36000 to 39000 range
// comes first and one in the 30000 range second; for example, 37255 and 30485 both give 32.
handler[BuilderDesigner.RebuildEmulator(37255)] = 32;  
handler[BuilderDesigner.RebuildEmulator(30485)] = 32;  
handler[BuilderDesigner.RebuildEmulator(37274)] = 33;  
handler[BuilderDesigner.RebuildEmulator(30490)] = 33;  
handler[BuilderDesigner.RebuildEmulator(37285)] = 34;  
handler[BuilderDesigner.RebuildEmulator(30493)] = 34;  
handler[BuilderDesigner.RebuildEmulator(37294)] = 35;  
handler[BuilderDesigner.RebuildEmulator(30496)] = 35;  
handler[BuilderDesigner.RebuildEmulator(36935)] = 36;  
handler[BuilderDesigner.RebuildEmulator(30499)] = 36;  
handler[BuilderDesigner.RebuildEmulator(37301)] = 37;  
handler[BuilderDesigner.RebuildEmulator(30502)] = 37;  
handler[BuilderDesigner.RebuildEmulator(37316)] = 38;  
handler[BuilderDesigner.RebuildEmulator(30505)] = 38;  
handler[BuilderDesigner.RebuildEmulator(37323)] = 39;  
handler[BuilderDesigner.RebuildEmulator(30508)] = 39;  
handler[BuilderDesigner.RebuildEmulator(37334)] = 40;  
handler[BuilderDesigner.RebuildEmulator(30511)] = 40;  
handler[BuilderDesigner.RebuildEmulator(37341)] = 41;  
handler[BuilderDesigner.RebuildEmulator(30514)] = 41;  
handler[BuilderDesigner.RebuildEmulator(37350)] = 42;  
handler[BuilderDesigner.RebuildEmulator(30517)] = 42;  
handler[BuilderDesigner.RebuildEmulator(37363)] = 43;  
handler[BuilderDesigner.RebuildEmulator(30520)] = 43;  
handler[BuilderDesigner.RebuildEmulator(37374)] = 44;  
handler[BuilderDesigner.RebuildEmulator(30523)] = 44;  
handler[BuilderDesigner.RebuildEmulator(37387)] = 45;  
handler[BuilderDesigner.RebuildEmulator(30526)] = 45;  
handler[BuilderDesigner.RebuildEmulator(37392)] = 46;  
handler[BuilderDesigner.RebuildEmulator(30529)] = 46;  
handler[BuilderDesigner.RebuildEmulator(37397)] = 47;  
handler[BuilderDesigner.RebuildEmulator(30532)] = 47;  
handler[BuilderDesigner.RebuildEmulator(37412)] = 48;  
handler[BuilderDesigner.RebuildEmulator(30535)] = 48;  
handler[BuilderDesigner.RebuildEmulator(37417)] = 49;  
handler[BuilderDesigner.RebuildEmulator(30538)] = 49;  
handler[BuilderDesigner.RebuildEmulator(37428)] = 50;  
handler[BuilderDesigner.RebuildEmulator(30541)] = 50;  
handler[BuilderDesigner.RebuildEmulator(37435)] = 51;  
handler[BuilderDesigner.RebuildEmulator(30544)] = 51;  
handler[BuilderDesigner.RebuildEmulator(37446)] = 52;  
handler[BuilderDesigner.RebuildEmulator(30547)] = 52;  
handler[BuilderDesigner.RebuildEmulator(37453)] = 53;  
handler[BuilderDesigner.RebuildEmulator(30550)] = 53;  
handler[BuilderDesigner.RebuildEmulator(37468)] = 54;  
handler[BuilderDesigner.RebuildEmulator(30553)] = 54;  
handler[BuilderDesigner.RebuildEmulator(36886)] = 55;  
handler[BuilderDesigner.RebuildEmulator(30556)] = 55;  
handler[BuilderDesigner.RebuildEmulator(37481)] = 56;  
handler[BuilderDesigner.RebuildEmulator(30559)] = 56;  
handler[BuilderDesigner.RebuildEmulator(37486)] = 57;  
handler[BuilderDesigner.RebuildEmulator(30562)] = 57;  
handler[BuilderDesigner.RebuildEmulator(37493)] = 58;  
handler[BuilderDesigner.RebuildEmulator(30565)] = 58;  
// Codes 59, 61 and 63 have one key each and sit between the paired codes 60, 62 and 64.
handler[BuilderDesigner.RebuildEmulator(30568)] = 59;  
handler[BuilderDesigner.RebuildEmulator(37502)] = 60;  
handler[BuilderDesigner.RebuildEmulator(30591)] = 60;  
handler[BuilderDesigner.RebuildEmulator(30610)] = 61;  
handler[BuilderDesigner.RebuildEmulator(37521)] = 62;  
handler[BuilderDesigner.RebuildEmulator(30635)] = 62;  
handler[BuilderDesigner.RebuildEmulator(30658)] = 63;  
handler[BuilderDesigner.RebuildEmulator(37548)] = 64;  
handler[BuilderDesigner.RebuildEmulator(31376)] = 64;  
handler[BuilderDesigner.RebuildEmulator(37567)] = 65;  
handler[BuilderDesigner.RebuildEmulator(30698)] = 65;  
handler[BuilderDesigner.RebuildEmulator(37578)] = 66;  
handler[BuilderDesigner.RebuildEmulator(30701)] = 66;  
handler[BuilderDesigner.RebuildEmulator(37587)] = 67;  
handler[BuilderDesigner.RebuildEmulator(30704)] = 67;  
handler[BuilderDesigner.RebuildEmulator(37594)] = 68;  
// The second argument for 68 is 28812, and for 71 it is 29210. Both lie below the 30000 range of
// the neighbouring second keys. Only the string each call returns decides the key, not how close
// the integers are.
handler[BuilderDesigner.RebuildEmulator(28812)] = 68;  
handler[BuilderDesigner.RebuildEmulator(37605)] = 69;  
handler[BuilderDesigner.RebuildEmulator(30707)] = 69;  
handler[BuilderDesigner.RebuildEmulator(37620)] = 70;  
handler[BuilderDesigner.RebuildEmulator(30710)] = 70;  
handler[BuilderDesigner.RebuildEmulator(37627)] = 71;  
handler[BuilderDesigner.RebuildEmulator(29210)] = 71;  
handler[BuilderDesigner.RebuildEmulator(37638)] = 72;  
handler[BuilderDesigner.RebuildEmulator(30713)] = 72;  
handler[BuilderDesigner.RebuildEmulator(37645)] = 73;  
handler[BuilderDesigner.RebuildEmulator(30716)] = 73;  
handler[BuilderDesigner.RebuildEmulator(37654)] = 74;  
handler[BuilderDesigner.RebuildEmulator(30719)] = 74;  
handler[BuilderDesigner.RebuildEmulator(37663)] = 75;  
handler[BuilderDesigner.RebuildEmulator(30722)] = 75;  
handler[BuilderDesigner.RebuildEmulator(37674)] = 76;  
handler[BuilderDesigner.RebuildEmulator(30725)] = 76;  
// 31778 is passed again for 149. If both calls return the same string, the later entry wins, and
// 77 keeps only the key from 30728.
handler[BuilderDesigner.RebuildEmulator(31778)] = 77;  
handler[BuilderDesigner.RebuildEmulator(30728)] = 77;  
handler[BuilderDesigner.RebuildEmulator(37687)] = 78;  
handler[BuilderDesigner.RebuildEmulator(30731)] = 78;  
handler[BuilderDesigner.RebuildEmulator(37692)] = 79;  
handler[BuilderDesigner.RebuildEmulator(30734)] = 79;  
handler[BuilderDesigner.RebuildEmulator(36864)] = 80;  
handler[BuilderDesigner.RebuildEmulator(30737)] = 80;  
handler[BuilderDesigner.RebuildEmulator(37707)] = 81;  
handler[BuilderDesigner.RebuildEmulator(30740)] = 81;  
handler[BuilderDesigner.RebuildEmulator(37718)] = 82;  
handler[BuilderDesigner.RebuildEmulator(30743)] = 82;  
handler[BuilderDesigner.RebuildEmulator(37725)] = 83;  
handler[BuilderDesigner.RebuildEmulator(30746)] = 83;  
handler[BuilderDesigner.RebuildEmulator(37736)] = 84;  
handler[BuilderDesigner.RebuildEmulator(30749)] = 84;  
handler[BuilderDesigner.RebuildEmulator(37743)] = 85;  
handler[BuilderDesigner.RebuildEmulator(30752)] = 85;  
handler[BuilderDesigner.RebuildEmulator(37758)] = 86;  
handler[BuilderDesigner.RebuildEmulator(30755)] = 86;  
handler[BuilderDesigner.RebuildEmulator(37771)] = 87;  
handler[BuilderDesigner.RebuildEmulator(30758)] = 87;  
handler[BuilderDesigner.RebuildEmulator(37782)] = 88;  
handler[BuilderDesigner.RebuildEmulator(30761)] = 88;  
handler[BuilderDesigner.RebuildEmulator(37787)] = 89;  
handler[BuilderDesigner.RebuildEmulator(30764)] = 89;  
handler[BuilderDesigner.RebuildEmulator(37794)] = 90;  
handler[BuilderDesigner.RebuildEmulator(30767)] = 90;  
// Codes 91, 92 and 93 have one key each, and 94 is the last code before a gap. No entry here
// assigns any value from 95 through 128, so a code read from this table after PublishAddin never
// falls in that range.
handler[BuilderDesigner.RebuildEmulator(30770)] = 91;  
handler[BuilderDesigner.RebuildEmulator(30789)] = 92;  
handler[BuilderDesigner.RebuildEmulator(30796)] = 93;  
handler[BuilderDesigner.RebuildEmulator(37803)] = 94;  
handler[BuilderDesigner.RebuildEmulator(30817)] = 94;  
// Codes resume at 129 and run without gaps up to 222. Most of these codes are paired, usually with
// an upper-range argument first, but some pairs use two lower-range arguments, such as 30885 and
// 30937 for 132.
handler[BuilderDesigner.RebuildEmulator(37818)] = 129; 
handler[BuilderDesigner.RebuildEmulator(30838)] = 129; 
handler[BuilderDesigner.RebuildEmulator(37835)] = 130; 
handler[BuilderDesigner.RebuildEmulator(30859)] = 130; 
handler[BuilderDesigner.RebuildEmulator(36763)] = 131; 
handler[BuilderDesigner.RebuildEmulator(30868)] = 131; 
handler[BuilderDesigner.RebuildEmulator(30885)] = 132; 
handler[BuilderDesigner.RebuildEmulator(30937)] = 132; 
handler[BuilderDesigner.RebuildEmulator(36746)] = 133; 
handler[BuilderDesigner.RebuildEmulator(30902)] = 133; 
handler[BuilderDesigner.RebuildEmulator(30909)] = 134; 
handler[BuilderDesigner.RebuildEmulator(31888)] = 134; 
handler[BuilderDesigner.RebuildEmulator(37848)] = 135; 
handler[BuilderDesigner.RebuildEmulator(30922)] = 135; 
handler[BuilderDesigner.RebuildEmulator(37857)] = 136; 
handler[BuilderDesigner.RebuildEmulator(31473)] = 136; 
handler[BuilderDesigner.RebuildEmulator(37872)] = 137; 
handler[BuilderDesigner.RebuildEmulator(32064)] = 137; 
handler[BuilderDesigner.RebuildEmulator(37883)] = 138; 
handler[BuilderDesigner.RebuildEmulator(31581)] = 138; 
handler[BuilderDesigner.RebuildEmulator(37894)] = 139; 
handler[BuilderDesigner.RebuildEmulator(31002)] = 139; 
handler[BuilderDesigner.RebuildEmulator(37913)] = 140; 
handler[BuilderDesigner.RebuildEmulator(31757)] = 140; 
handler[BuilderDesigner.RebuildEmulator(37932)] = 141; 
// 30276 was already used for 13. Because this entry runs later, it decides that key's code, giving
// 141 whenever the two calls return equal strings.
handler[BuilderDesigner.RebuildEmulator(30276)] = 141; 
handler[BuilderDesigner.RebuildEmulator(37947)] = 142; 
handler[BuilderDesigner.RebuildEmulator(31981)] = 142; 
handler[BuilderDesigner.RebuildEmulator(37968)] = 143; 
handler[BuilderDesigner.RebuildEmulator(31430)] = 143; 
// Codes 144 and 145 each have a single key.
handler[BuilderDesigner.RebuildEmulator(31907)] = 144; 
handler[BuilderDesigner.RebuildEmulator(31824)] = 145; 
handler[BuilderDesigner.RebuildEmulator(37987)] = 146; 
handler[BuilderDesigner.RebuildEmulator(31958)] = 146; 
handler[BuilderDesigner.RebuildEmulator(36782)] = 147; 
handler[BuilderDesigner.RebuildEmulator(32037)] = 147; 
handler[BuilderDesigner.RebuildEmulator(32020)] = 148; 
handler[BuilderDesigner.RebuildEmulator(31387)] = 148; 
handler[BuilderDesigner.RebuildEmulator(38000)] = 149; 
// 31778 was first used for 77. Since this entry comes later, it gives that key the code 149 if the
// two strings are equal.
handler[BuilderDesigner.RebuildEmulator(31778)] = 149; 
handler[BuilderDesigner.RebuildEmulator(36807)] = 150; 
handler[BuilderDesigner.RebuildEmulator(31169)] = 150; 
handler[BuilderDesigner.RebuildEmulator(31188)] = 151; 
handler[BuilderDesigner.RebuildEmulator(31140)] = 151; 
handler[BuilderDesigner.RebuildEmulator(31875)] = 152; 
handler[BuilderDesigner.RebuildEmulator(31499)] = 152; 
handler[BuilderDesigner.RebuildEmulator(36729)] = 153; 
handler[BuilderDesigner.RebuildEmulator(31734)] = 153; 
handler[BuilderDesigner.RebuildEmulator(38025)] = 154; 
handler[BuilderDesigner.RebuildEmulator(31635)] = 154; 
handler[BuilderDesigner.RebuildEmulator(36912)] = 155; 
handler[BuilderDesigner.RebuildEmulator(31282)] = 155; 
handler[BuilderDesigner.RebuildEmulator(31311)] = 156; 
handler[BuilderDesigner.RebuildEmulator(31854)] = 156; 
handler[BuilderDesigner.RebuildEmulator(38048)] = 157; 
handler[BuilderDesigner.RebuildEmulator(31809)] = 157; 
handler[BuilderDesigner.RebuildEmulator(38071)] = 158; 
handler[BuilderDesigner.RebuildEmulator(31931)] = 158; 
handler[BuilderDesigner.RebuildEmulator(38096)] = 159; 
handler[BuilderDesigner.RebuildEmulator(31351)] = 159; 
handler[BuilderDesigner.RebuildEmulator(38125)] = 160; 
handler[BuilderDesigner.RebuildEmulator(32138)] = 160; 
handler[BuilderDesigner.RebuildEmulator(38136)] = 161; 
handler[BuilderDesigner.RebuildEmulator(32083)] = 161; 
handler[BuilderDesigner.RebuildEmulator(38153)] = 162; 
handler[BuilderDesigner.RebuildEmulator(32096)] = 162; 
handler[BuilderDesigner.RebuildEmulator(38170)] = 163; 
handler[BuilderDesigner.RebuildEmulator(32162)] = 163; 
handler[BuilderDesigner.RebuildEmulator(38193)] = 164; 
handler[BuilderDesigner.RebuildEmulator(32119)] = 164; 
handler[BuilderDesigner.RebuildEmulator(38222)] = 165; 
handler[BuilderDesigner.RebuildEmulator(32151)] = 165; 
handler[BuilderDesigner.RebuildEmulator(38243)] = 166; 
handler[BuilderDesigner.RebuildEmulator(31576)] = 166; 
handler[BuilderDesigner.RebuildEmulator(38260)] = 167; 
handler[BuilderDesigner.RebuildEmulator(32175)] = 167; 
handler[BuilderDesigner.RebuildEmulator(38285)] = 168; 
handler[BuilderDesigner.RebuildEmulator(32247)] = 168; 
handler[BuilderDesigner.RebuildEmulator(38296)] = 169; 
handler[BuilderDesigner.RebuildEmulator(32192)] = 169; 
handler[BuilderDesigner.RebuildEmulator(38325)] = 170; 
handler[BuilderDesigner.RebuildEmulator(32205)] = 170; 
handler[BuilderDesigner.RebuildEmulator(38354)] = 171; 
handler[BuilderDesigner.RebuildEmulator(32228)] = 171; 
handler[BuilderDesigner.RebuildEmulator(38373)] = 172; 
handler[BuilderDesigner.RebuildEmulator(32315)] = 172; 
handler[BuilderDesigner.RebuildEmulator(38398)] = 173; 
handler[BuilderDesigner.RebuildEmulator(32260)] = 173; 
handler[BuilderDesigner.RebuildEmulator(38423)] = 174; 
handler[BuilderDesigner.RebuildEmulator(32273)] = 174; 
handler[BuilderDesigner.RebuildEmulator(38438)] = 175; 
handler[BuilderDesigner.RebuildEmulator(32296)] = 175; 
handler[BuilderDesigner.RebuildEmulator(38459)] = 176; 
handler[BuilderDesigner.RebuildEmulator(31802)] = 176; 
handler[BuilderDesigner.RebuildEmulator(38470)] = 177; 
handler[BuilderDesigner.RebuildEmulator(32328)] = 177; 
handler[BuilderDesigner.RebuildEmulator(38487)] = 178; 
handler[BuilderDesigner.RebuildEmulator(32396)] = 178; 
handler[BuilderDesigner.RebuildEmulator(38514)] = 179; 
handler[BuilderDesigner.RebuildEmulator(32341)] = 179; 
handler[BuilderDesigner.RebuildEmulator(38543)] = 180; 
handler[BuilderDesigner.RebuildEmulator(32354)] = 180; 
handler[BuilderDesigner.RebuildEmulator(36849)] = 181; 
handler[BuilderDesigner.RebuildEmulator(32409)] = 181; 
handler[BuilderDesigner.RebuildEmulator(36897)] = 182; 
handler[BuilderDesigner.RebuildEmulator(32377)] = 182; 
handler[BuilderDesigner.RebuildEmulator(38572)] = 183; 
// Both arguments in these two entries repeat earlier ones: 32020 was used for 148, and 31757 for
// 140. If the strings match, these later assignments move those keys to 183 and 184. Code 148 then
// keeps only the key from 31387, and code 140 keeps only the key from 37913.
handler[BuilderDesigner.RebuildEmulator(32020)] = 183; 
handler[BuilderDesigner.RebuildEmulator(31757)] = 184; 
handler[BuilderDesigner.RebuildEmulator(31617)] = 184; 
handler[BuilderDesigner.RebuildEmulator(38587)] = 185; 
handler[BuilderDesigner.RebuildEmulator(32490)] = 185; 
handler[BuilderDesigner.RebuildEmulator(38608)] = 186; 
handler[BuilderDesigner.RebuildEmulator(32435)] = 186; 
handler[BuilderDesigner.RebuildEmulator(38627)] = 187; 
handler[BuilderDesigner.RebuildEmulator(32448)] = 187; 
handler[BuilderDesigner.RebuildEmulator(38652)] = 188; 
handler[BuilderDesigner.RebuildEmulator(32471)] = 188; 
handler[BuilderDesigner.RebuildEmulator(38677)] = 189; 
handler[BuilderDesigner.RebuildEmulator(32503)] = 189; 
handler[BuilderDesigner.RebuildEmulator(38698)] = 190; 
handler[BuilderDesigner.RebuildEmulator(31843)] = 190; 
handler[BuilderDesigner.RebuildEmulator(38725)] = 191; 
handler[BuilderDesigner.RebuildEmulator(31713)] = 191; 
handler[BuilderDesigner.RebuildEmulator(36979)] = 192; 
handler[BuilderDesigner.RebuildEmulator(32603)] = 192; 
handler[BuilderDesigner.RebuildEmulator(38750)] = 193; 
handler[BuilderDesigner.RebuildEmulator(32548)] = 193; 
handler[BuilderDesigner.RebuildEmulator(38769)] = 194; 
handler[BuilderDesigner.RebuildEmulator(32561)] = 194; 
handler[BuilderDesigner.RebuildEmulator(38794)] = 195; 
handler[BuilderDesigner.RebuildEmulator(32627)] = 195; 
handler[BuilderDesigner.RebuildEmulator(38821)] = 196; 
handler[BuilderDesigner.RebuildEmulator(32584)] = 196; 
handler[BuilderDesigner.RebuildEmulator(36830)] = 197; 
handler[BuilderDesigner.RebuildEmulator(32616)] = 197; 
handler[BuilderDesigner.RebuildEmulator(38848)] = 198; 
handler[BuilderDesigner.RebuildEmulator(31660)] = 198; 
handler[BuilderDesigner.RebuildEmulator(38871)] = 199; 
handler[BuilderDesigner.RebuildEmulator(32640)] = 199; 
handler[BuilderDesigner.RebuildEmulator(38894)] = 200; 
handler[BuilderDesigner.RebuildEmulator(32712)] = 200; 
handler[BuilderDesigner.RebuildEmulator(38917)] = 201; 
handler[BuilderDesigner.RebuildEmulator(32657)] = 201; 
handler[BuilderDesigner.RebuildEmulator(38944)] = 202; 
handler[BuilderDesigner.RebuildEmulator(32670)] = 202; 
handler[BuilderDesigner.RebuildEmulator(38971)] = 203; 
handler[BuilderDesigner.RebuildEmulator(32693)] = 203; 
handler[BuilderDesigner.RebuildEmulator(38998)] = 204; 
handler[BuilderDesigner.RebuildEmulator(32780)] = 204; 
handler[BuilderDesigner.RebuildEmulator(39021)] = 205; 
handler[BuilderDesigner.RebuildEmulator(32725)] = 205; 
handler[BuilderDesigner.RebuildEmulator(39046)] = 206; 
handler[BuilderDesigner.RebuildEmulator(32738)] = 206; 
handler[BuilderDesigner.RebuildEmulator(39069)] = 207; 
handler[BuilderDesigner.RebuildEmulator(32761)] = 207; 
// Code 208 has one key. It is the only single-key code from 184 through 222.
handler[BuilderDesigner.RebuildEmulator(32013)] = 208; 
handler[BuilderDesigner.RebuildEmulator(39084)] = 209; 
handler[BuilderDesigner.RebuildEmulator(32793)] = 209; 
handler[BuilderDesigner.RebuildEmulator(36869)] = 210; 
handler[BuilderDesigner.RebuildEmulator(32861)] = 210; 
handler[BuilderDesigner.RebuildEmulator(39105)] = 211; 
handler[BuilderDesigner.RebuildEmulator(32806)] = 211; 
handler[BuilderDesigner.RebuildEmulator(39126)] = 212; 
handler[BuilderDesigner.RebuildEmulator(32819)] = 212; 
handler[BuilderDesigner.RebuildEmulator(39147)] = 213; 
handler[BuilderDesigner.RebuildEmulator(32874)] = 213; 
handler[BuilderDesigner.RebuildEmulator(39168)] = 214; 
handler[BuilderDesigner.RebuildEmulator(32842)] = 214; 
handler[BuilderDesigner.RebuildEmulator(39193)] = 215; 
// 31875 was used earlier for 152. If both calls return the same string, this entry moves that key
// to 215, and 152 keeps only the key from 31499.
handler[BuilderDesigner.RebuildEmulator(31875)] = 215; 
handler[BuilderDesigner.RebuildEmulator(39218)] = 216; 
handler[BuilderDesigner.RebuildEmulator(31695)] = 216; 
handler[BuilderDesigner.RebuildEmulator(39243)] = 217; 
handler[BuilderDesigner.RebuildEmulator(32955)] = 217; 
handler[BuilderDesigner.RebuildEmulator(39272)] = 218; 
handler[BuilderDesigner.RebuildEmulator(32900)] = 218; 
handler[BuilderDesigner.RebuildEmulator(39301)] = 219; 
handler[BuilderDesigner.RebuildEmulator(32913)] = 219; 
handler[BuilderDesigner.RebuildEmulator(39330)] = 220; 
handler[BuilderDesigner.RebuildEmulator(32936)] = 220; 
handler[BuilderDesigner.RebuildEmulator(39355)] = 221; 
handler[BuilderDesigner.RebuildEmulator(32968)] = 221; 
// Code 222 is the highest one assigned, and this is the last entry written, so the table is
// complete once the method returns. Any other string is absent from the table. Reading it with the
// indexer would throw KeyNotFoundException, while TryGetValue or ContainsKey reports the miss
// without throwing.
handler[BuilderDesigner.RebuildEmulator(39382)] = 222; 
handler[BuilderDesigner.RebuildEmulator(31920)] = 222; 
        }
    }
}
