/*
 * Builds five char-to-int dictionaries and stores each in its own static member of DriveContext.
 * Four of them get one entry apiece and the fifth gets up to 189. Every key and value comes from a
 * call to PaneScopeAspectDesigner.HideSolution with an integer literal: the key result is cast to
 * char and the value result is stored as it is. The literals climb by four with each call, from
 * 1370541 to 1372081 across the five methods, for 386 calls in all. Each method writes only its
 * own member, and calling it again discards whatever that member held before.
 */
namespace MivaFen.Inspector
{
    using System.Collections.Generic;

    internal partial class DriveContext
    {
        /// <summary>
        /// Rebuilds previousContainer as a one-entry table, with the key from HideSolution(1370541)
        /// and the value from HideSolution(1370545). In a C# indexer assignment the index
        /// expression is evaluated before the right-hand side, so these two calls always run in
        /// that order: key first, then value.
        /// </summary>
        private static void InsertProject()
        {
            // A new instance is assigned instead of clearing the old one. Code that kept a
            // reference to the earlier dictionary still sees its old contents, while later reads
            // through previousContainer see only the single entry added next.
            DriveContext.previousContainer = new Dictionary<char, int>();
            // In an unchecked context the (char) cast keeps only the low 16 bits of the result. A
            // result of 65601 would become key 65 (65601 - 65536), and -1 would become 65535. The
            // indexer replaces an existing value rather than throwing as Add would, though a fresh
            // dictionary has nothing to collide with.
            DriveContext.previousContainer[(char)PaneScopeAspectDesigner.HideSolution(1370541)] = PaneScopeAspectDesigner.HideSolution(1370545);
        }

        /// <summary>
        /// Rebuilds generatorCache the same way as InsertProject, using the next pair in the
        /// sequence: 1370549 for the key and 1370553 for the value, each four above the matching
        /// argument used for previousContainer.
        /// </summary>
        private static void FindBuilder()
        {
            // Because the member is replaced with a new dictionary, repeated calls never pile up
            // entries, and after each call generatorCache holds exactly one key.
            DriveContext.generatorCache = new Dictionary<char, int>();
            // The value result goes in without any conversion, so whatever int
            // HideSolution(1370553) returns is exactly what a lookup of the cast key gives back
            // later.
            DriveContext.generatorCache[(char)PaneScopeAspectDesigner.HideSolution(1370549)] = PaneScopeAspectDesigner.HideSolution(1370553);
        }

        /// <summary>
        /// Rebuilds userDataID with one entry whose key and value come from HideSolution(1370557)
        /// and HideSolution(1370561), continuing the step of four after FindBuilder.
        /// </summary>
        private static void PublishServer()
        {
            // userDataID points at the new, empty dictionary before its entry is added. Code that
            // reads it between these two statements finds no keys, so readers depend on this
            // method having returned.
            DriveContext.userDataID = new Dictionary<char, int>();
            // If a reader later looks up a char other than this cast key, the Dictionary indexer
            // throws KeyNotFoundException, while TryGetValue returns false and leaves the out
            // value at 0.
            DriveContext.userDataID[(char)PaneScopeAspectDesigner.HideSolution(1370557)] = PaneScopeAspectDesigner.HideSolution(1370561);
        }

        /// <summary>
        /// Rebuilds handler with one entry from HideSolution(1370565) and HideSolution(1370569).
        /// This is the last single-entry table; SearchAction picks up the sequence four higher, at
        /// 1370573.
        /// </summary>
        private static void GenerateResource()
        {
            // As in the three methods above, the new dictionary replaces handler outright and is
            // never merged with earlier contents.
            DriveContext.handler = new Dictionary<char, int>();
            // Char keys compare by their 16-bit code, so lower- and upper-case forms of a letter
            // count as different keys, and only the exact cast result finds this entry.
            DriveContext.handler[(char)PaneScopeAspectDesigner.HideSolution(1370565)] = PaneScopeAspectDesigner.HideSolution(1370569);
        }

        /// <summary>
        /// Rebuilds lockAvailable with 189 assignments, each reading a key and a value from
        /// HideSolution. The literals run from 1370573 to 1372081 in steps of four, which gives
        /// (1372081 - 1370573) / 4 + 1 = 378 calls, two per entry. The dictionary ends with 189
        /// keys only if every cast key differs. Each repeated key leaves one fewer entry, holding
        /// the value from its last assignment.
        /// </summary>
        private static void SearchAction()
        {
            // The dictionary starts at default capacity and resizes itself as the count grows past
            // each internal step. That affects only allocation, never which keys and values end up
            // stored.
            DriveContext.lockAvailable = new Dictionary<char, int>();
            // Entry 0: key from HideSolution(1370573), value from HideSolution(1370577). Counting
            // from zero, entry k uses key argument 1370573 + 8k and value argument 1370577 + 8k,
            // and that rule holds for every assignment down to the end of the method.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370573)] = PaneScopeAspectDesigner.HideSolution(1370577);
            // Entry 1 follows the rule with k = 1: 1370573 + 8 = 1370581 for the key and 1370585
            // for the value. If this key matched the one above after the char cast, the indexer
            // would overwrite the earlier value without throwing.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370581)] = PaneScopeAspectDesigner.HideSolution(1370585);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370589)] = PaneScopeAspectDesigner.HideSolution(1370593);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370597)] = PaneScopeAspectDesigner.HideSolution(1370601);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370605)] = PaneScopeAspectDesigner.HideSolution(1370609);
            // Entry 5 uses 1370573 + 40 = 1370613 and 1370617. The order of statements matters
            // only when cast keys repeat: a later assignment then wins, so moving a statement
            // could change the stored value for a shared key.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370613)] = PaneScopeAspectDesigner.HideSolution(1370617);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370621)] = PaneScopeAspectDesigner.HideSolution(1370625);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370629)] = PaneScopeAspectDesigner.HideSolution(1370633);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370637)] = PaneScopeAspectDesigner.HideSolution(1370641);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370645)] = PaneScopeAspectDesigner.HideSolution(1370649);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370653)] = PaneScopeAspectDesigner.HideSolution(1370657);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370661)] = PaneScopeAspectDesigner.HideSolution(1370665);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370669)] = PaneScopeAspectDesigner.HideSolution(1370673);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370677)] = PaneScopeAspectDesigner.HideSolution(1370681);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370685)] = PaneScopeAspectDesigner.HideSolution(1370689);
            // Entry 15 uses 1370573 + 8 × 15 = 1370693 for the key and 1370697 for the value. From
            // here on each statement inserts one new key or replaces an existing one, and it never
            // removes any.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370693)] = PaneScopeAspectDesigner.HideSolution(1370697);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370701)] = PaneScopeAspectDesigner.HideSolution(1370705);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370709)] = PaneScopeAspectDesigner.HideSolution(1370713);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370717)] = PaneScopeAspectDesigner.HideSolution(1370721);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370725)] = PaneScopeAspectDesigner.HideSolution(1370729);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370733)] = PaneScopeAspectDesigner.HideSolution(1370737);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370741)] = PaneScopeAspectDesigner.HideSolution(1370745);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370749)] = PaneScopeAspectDesigner.HideSolution(1370753);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370757)] = PaneScopeAspectDesigner.HideSolution(1370761);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370765)] = PaneScopeAspectDesigner.HideSolution(1370769);
            // Entry 25, with arguments 1370773 and 1370777. If any HideSolution call throws, the
            // exception propagates out of this method. lockAvailable already points at the new
            // dictionary, so it keeps only the entries assigned before the failing call.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370773)] = PaneScopeAspectDesigner.HideSolution(1370777);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370781)] = PaneScopeAspectDesigner.HideSolution(1370785);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370789)] = PaneScopeAspectDesigner.HideSolution(1370793);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370797)] = PaneScopeAspectDesigner.HideSolution(1370801);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370805)] = PaneScopeAspectDesigner.HideSolution(1370809);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370813)] = PaneScopeAspectDesigner.HideSolution(1370817);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370821)] = PaneScopeAspectDesigner.HideSolution(1370825);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370829)] = PaneScopeAspectDesigner.HideSolution(1370833);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370837)] = PaneScopeAspectDesigner.HideSolution(1370841);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370845)] = PaneScopeAspectDesigner.HideSolution(1370849);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370853)] = PaneScopeAspectDesigner.HideSolution(1370857);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370861)] = PaneScopeAspectDesigner.HideSolution(1370865);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370869)] = PaneScopeAspectDesigner.HideSolution(1370873);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370877)] = PaneScopeAspectDesigner.HideSolution(1370881);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370885)] = PaneScopeAspectDesigner.HideSolution(1370889);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370893)] = PaneScopeAspectDesigner.HideSolution(1370897);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370901)] = PaneScopeAspectDesigner.HideSolution(1370905);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370909)] = PaneScopeAspectDesigner.HideSolution(1370913);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370917)] = PaneScopeAspectDesigner.HideSolution(1370921);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370925)] = PaneScopeAspectDesigner.HideSolution(1370929);
            // Entry 45: 1370573 + 360 = 1370933 and 1370937. The value side takes whatever the
            // call returns, including 0 or a negative number, because nothing here checks the
            // range before storing it.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370933)] = PaneScopeAspectDesigner.HideSolution(1370937);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370941)] = PaneScopeAspectDesigner.HideSolution(1370945);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370949)] = PaneScopeAspectDesigner.HideSolution(1370953);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370957)] = PaneScopeAspectDesigner.HideSolution(1370961);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370965)] = PaneScopeAspectDesigner.HideSolution(1370969);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370973)] = PaneScopeAspectDesigner.HideSolution(1370977);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370981)] = PaneScopeAspectDesigner.HideSolution(1370985);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370989)] = PaneScopeAspectDesigner.HideSolution(1370993);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1370997)] = PaneScopeAspectDesigner.HideSolution(1371001);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371005)] = PaneScopeAspectDesigner.HideSolution(1371009);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371013)] = PaneScopeAspectDesigner.HideSolution(1371017);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371021)] = PaneScopeAspectDesigner.HideSolution(1371025);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371029)] = PaneScopeAspectDesigner.HideSolution(1371033);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371037)] = PaneScopeAspectDesigner.HideSolution(1371041);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371045)] = PaneScopeAspectDesigner.HideSolution(1371049);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371053)] = PaneScopeAspectDesigner.HideSolution(1371057);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371061)] = PaneScopeAspectDesigner.HideSolution(1371065);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371069)] = PaneScopeAspectDesigner.HideSolution(1371073);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371077)] = PaneScopeAspectDesigner.HideSolution(1371081);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371085)] = PaneScopeAspectDesigner.HideSolution(1371089);
            // Entry 65, with arguments 1370573 + 520 = 1371093 and 1371097. A Dictionary lookup on
            // a char key takes about the same time however many of these entries exist, so the
            // table's size does not slow down readers.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371093)] = PaneScopeAspectDesigner.HideSolution(1371097);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371101)] = PaneScopeAspectDesigner.HideSolution(1371105);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371109)] = PaneScopeAspectDesigner.HideSolution(1371113);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371117)] = PaneScopeAspectDesigner.HideSolution(1371121);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371125)] = PaneScopeAspectDesigner.HideSolution(1371129);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371133)] = PaneScopeAspectDesigner.HideSolution(1371137);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371141)] = PaneScopeAspectDesigner.HideSolution(1371145);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371149)] = PaneScopeAspectDesigner.HideSolution(1371153);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371157)] = PaneScopeAspectDesigner.HideSolution(1371161);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371165)] = PaneScopeAspectDesigner.HideSolution(1371169);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371173)] = PaneScopeAspectDesigner.HideSolution(1371177);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371181)] = PaneScopeAspectDesigner.HideSolution(1371185);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371189)] = PaneScopeAspectDesigner.HideSolution(1371193);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371197)] = PaneScopeAspectDesigner.HideSolution(1371201);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371205)] = PaneScopeAspectDesigner.HideSolution(1371209);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371213)] = PaneScopeAspectDesigner.HideSolution(1371217);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371221)] = PaneScopeAspectDesigner.HideSolution(1371225);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371229)] = PaneScopeAspectDesigner.HideSolution(1371233);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371237)] = PaneScopeAspectDesigner.HideSolution(1371241);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371245)] = PaneScopeAspectDesigner.HideSolution(1371249);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371253)] = PaneScopeAspectDesigner.HideSolution(1371257);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371261)] = PaneScopeAspectDesigner.HideSolution(1371265);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371269)] = PaneScopeAspectDesigner.HideSolution(1371273);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371277)] = PaneScopeAspectDesigner.HideSolution(1371281);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371285)] = PaneScopeAspectDesigner.HideSolution(1371289);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371293)] = PaneScopeAspectDesigner.HideSolution(1371297);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371301)] = PaneScopeAspectDesigner.HideSolution(1371305);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371309)] = PaneScopeAspectDesigner.HideSolution(1371313);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371317)] = PaneScopeAspectDesigner.HideSolution(1371321);
            // Entry 94, with 1371325 and 1371329, is the middle assignment of the 189. When it
            // completes, 95 assignments are done and 94 remain. A reader that sees lockAvailable
            // while the method is running may find any number of entries up to the current count.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371325)] = PaneScopeAspectDesigner.HideSolution(1371329);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371333)] = PaneScopeAspectDesigner.HideSolution(1371337);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371341)] = PaneScopeAspectDesigner.HideSolution(1371345);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371349)] = PaneScopeAspectDesigner.HideSolution(1371353);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371357)] = PaneScopeAspectDesigner.HideSolution(1371361);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371365)] = PaneScopeAspectDesigner.HideSolution(1371369);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371373)] = PaneScopeAspectDesigner.HideSolution(1371377);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371381)] = PaneScopeAspectDesigner.HideSolution(1371385);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371389)] = PaneScopeAspectDesigner.HideSolution(1371393);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371397)] = PaneScopeAspectDesigner.HideSolution(1371401);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371405)] = PaneScopeAspectDesigner.HideSolution(1371409);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371413)] = PaneScopeAspectDesigner.HideSolution(1371417);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371421)] = PaneScopeAspectDesigner.HideSolution(1371425);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371429)] = PaneScopeAspectDesigner.HideSolution(1371433);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371437)] = PaneScopeAspectDesigner.HideSolution(1371441);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371445)] = PaneScopeAspectDesigner.HideSolution(1371449);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371453)] = PaneScopeAspectDesigner.HideSolution(1371457);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371461)] = PaneScopeAspectDesigner.HideSolution(1371465);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371469)] = PaneScopeAspectDesigner.HideSolution(1371473);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371477)] = PaneScopeAspectDesigner.HideSolution(1371481);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371485)] = PaneScopeAspectDesigner.HideSolution(1371489);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371493)] = PaneScopeAspectDesigner.HideSolution(1371497);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371501)] = PaneScopeAspectDesigner.HideSolution(1371505);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371509)] = PaneScopeAspectDesigner.HideSolution(1371513);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371517)] = PaneScopeAspectDesigner.HideSolution(1371521);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371525)] = PaneScopeAspectDesigner.HideSolution(1371529);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371533)] = PaneScopeAspectDesigner.HideSolution(1371537);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371541)] = PaneScopeAspectDesigner.HideSolution(1371545);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371549)] = PaneScopeAspectDesigner.HideSolution(1371553);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371557)] = PaneScopeAspectDesigner.HideSolution(1371561);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371565)] = PaneScopeAspectDesigner.HideSolution(1371569);
            // Entry 125, with 1370573 + 1000 = 1371573 and 1371577. Enumerating lockAvailable is
            // not guaranteed to follow this statement order, so code that walks the dictionary
            // should not rely on entries coming out in argument order.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371573)] = PaneScopeAspectDesigner.HideSolution(1371577);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371581)] = PaneScopeAspectDesigner.HideSolution(1371585);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371589)] = PaneScopeAspectDesigner.HideSolution(1371593);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371597)] = PaneScopeAspectDesigner.HideSolution(1371601);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371605)] = PaneScopeAspectDesigner.HideSolution(1371609);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371613)] = PaneScopeAspectDesigner.HideSolution(1371617);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371621)] = PaneScopeAspectDesigner.HideSolution(1371625);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371629)] = PaneScopeAspectDesigner.HideSolution(1371633);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371637)] = PaneScopeAspectDesigner.HideSolution(1371641);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371645)] = PaneScopeAspectDesigner.HideSolution(1371649);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371653)] = PaneScopeAspectDesigner.HideSolution(1371657);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371661)] = PaneScopeAspectDesigner.HideSolution(1371665);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371669)] = PaneScopeAspectDesigner.HideSolution(1371673);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371677)] = PaneScopeAspectDesigner.HideSolution(1371681);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371685)] = PaneScopeAspectDesigner.HideSolution(1371689);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371693)] = PaneScopeAspectDesigner.HideSolution(1371697);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371701)] = PaneScopeAspectDesigner.HideSolution(1371705);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371709)] = PaneScopeAspectDesigner.HideSolution(1371713);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371717)] = PaneScopeAspectDesigner.HideSolution(1371721);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371725)] = PaneScopeAspectDesigner.HideSolution(1371729);
            // Entry 145, with 1371733 and 1371737. The cast applies only to the key expression;
            // the value call sits outside the parentheses, so its result keeps its full int range.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371733)] = PaneScopeAspectDesigner.HideSolution(1371737);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371741)] = PaneScopeAspectDesigner.HideSolution(1371745);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371749)] = PaneScopeAspectDesigner.HideSolution(1371753);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371757)] = PaneScopeAspectDesigner.HideSolution(1371761);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371765)] = PaneScopeAspectDesigner.HideSolution(1371769);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371773)] = PaneScopeAspectDesigner.HideSolution(1371777);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371781)] = PaneScopeAspectDesigner.HideSolution(1371785);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371789)] = PaneScopeAspectDesigner.HideSolution(1371793);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371797)] = PaneScopeAspectDesigner.HideSolution(1371801);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371805)] = PaneScopeAspectDesigner.HideSolution(1371809);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371813)] = PaneScopeAspectDesigner.HideSolution(1371817);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371821)] = PaneScopeAspectDesigner.HideSolution(1371825);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371829)] = PaneScopeAspectDesigner.HideSolution(1371833);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371837)] = PaneScopeAspectDesigner.HideSolution(1371841);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371845)] = PaneScopeAspectDesigner.HideSolution(1371849);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371853)] = PaneScopeAspectDesigner.HideSolution(1371857);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371861)] = PaneScopeAspectDesigner.HideSolution(1371865);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371869)] = PaneScopeAspectDesigner.HideSolution(1371873);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371877)] = PaneScopeAspectDesigner.HideSolution(1371881);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371885)] = PaneScopeAspectDesigner.HideSolution(1371889);
            // Entry 165: 1370573 + 1320 = 1371893 for the key and 1371897 for the value. A new
            // entry placed in this sequence would need its own argument pair; reusing an existing
            // key argument would most likely repeat a key and overwrite that entry.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371893)] = PaneScopeAspectDesigner.HideSolution(1371897);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371901)] = PaneScopeAspectDesigner.HideSolution(1371905);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371909)] = PaneScopeAspectDesigner.HideSolution(1371913);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371917)] = PaneScopeAspectDesigner.HideSolution(1371921);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371925)] = PaneScopeAspectDesigner.HideSolution(1371929);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371933)] = PaneScopeAspectDesigner.HideSolution(1371937);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371941)] = PaneScopeAspectDesigner.HideSolution(1371945);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371949)] = PaneScopeAspectDesigner.HideSolution(1371953);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371957)] = PaneScopeAspectDesigner.HideSolution(1371961);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371965)] = PaneScopeAspectDesigner.HideSolution(1371969);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371973)] = PaneScopeAspectDesigner.HideSolution(1371977);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371981)] = PaneScopeAspectDesigner.HideSolution(1371985);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371989)] = PaneScopeAspectDesigner.HideSolution(1371993);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1371997)] = PaneScopeAspectDesigner.HideSolution(1372001);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372005)] = PaneScopeAspectDesigner.HideSolution(1372009);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372013)] = PaneScopeAspectDesigner.HideSolution(1372017);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372021)] = PaneScopeAspectDesigner.HideSolution(1372025);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372029)] = PaneScopeAspectDesigner.HideSolution(1372033);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372037)] = PaneScopeAspectDesigner.HideSolution(1372041);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372045)] = PaneScopeAspectDesigner.HideSolution(1372049);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372053)] = PaneScopeAspectDesigner.HideSolution(1372057);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372061)] = PaneScopeAspectDesigner.HideSolution(1372065);
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372069)] = PaneScopeAspectDesigner.HideSolution(1372073);
            // Entry 188 is the last one, using 1370573 + 8 × 188 = 1372077 for the key and 1372081
            // for the value. That closes the run of 378 calls begun at 1370573, and once it
            // returns, lockAvailable is complete and is not written again until SearchAction runs
            // once more.
            DriveContext.lockAvailable[(char)PaneScopeAspectDesigner.HideSolution(1372077)] = PaneScopeAspectDesigner.HideSolution(1372081);
        }
    }
}
