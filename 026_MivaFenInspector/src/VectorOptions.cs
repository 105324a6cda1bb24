/*
 * Builds five ushort tables and one string table once, in the type's static constructor, and
 * exposes them as internal static fields for other code in the assembly to read.
 * PaneManagerContextEditor.SaveLine turns each integer literal into an array length or an index.
 * PaneManagerContextEditor.ToggleDatabase is handed each new ushort array together with a second
 * literal. IconConverterContextEditor.NavigateXmlFile produces each string stored in the string
 * table. Every table is built in a local variable first and copied into its static field once the
 * steps for that table have run. Nothing in this class writes to the fields after the static
 * constructor finishes.
 */
namespace MivaFen.Inspector {
    
    
    /// <summary>
    /// Holds static data only: the constructor below has no body and there are no instance fields,
    /// so an instance carries no state of its own. Creating an instance or touching any field first
    /// runs the static constructor, because C# runs an explicit static constructor before either of
    /// those happens.
    /// </summary>
    internal class VectorOptions {
        
        /// <summary>
        /// First ushort table, assigned in the static constructor. Its length comes from
        /// SaveLine(76131). It is handed to ToggleDatabase with 76135 before it is stored here.
        /// Code elsewhere in the assembly can reach it, because the field is internal. The field is
        /// not readonly, so the language does not stop other code in the assembly from replacing
        /// the array.
        /// </summary>
        internal static ushort[] lineAvailable;
        
        /// <summary>
        /// Second ushort table. It is sized by SaveLine(76595) and passed to ToggleDatabase with
        /// 76599, by the same steps that build lineAvailable.
        /// </summary>
        internal static ushort[] managerInitialized;
        
        /// <summary>
        /// Third ushort table. It is sized by SaveLine(76933) and passed to ToggleDatabase with
        /// 76937 before it is stored.
        /// </summary>
        internal static ushort[] activeMessage;
        
        /// <summary>
        /// Fourth ushort table. It is sized by SaveLine(77113) and passed to ToggleDatabase with
        /// 77117.
        /// </summary>
        internal static ushort[] lastPropStore;
        
        /// <summary>
        /// Fifth ushort table. It is sized by SaveLine(77631) and passed to ToggleDatabase with
        /// 77635. It is the last of the ushort tables that the static constructor builds.
        /// </summary>
        internal static ushort[] childVariable;
        
        /// <summary>
        /// String table whose length comes from SaveLine(78149). Each slot that the static
        /// constructor writes holds the result of a NavigateXmlFile call, and the slot's index
        /// comes from a separate SaveLine call. A slot whose index is produced by none of those
        /// lines keeps the default value of a new string array, which is null.
        /// </summary>
        internal static string[] messageCollection;
        
        /// <summary>
        /// Runs at most once per application domain. The runtime runs it before the first access to
        /// a static member and before the first instance is created, and it blocks other threads
        /// until it has finished. The six tables are built in a fixed order, from lineAvailable
        /// down to messageCollection. If any SaveLine, ToggleDatabase or NavigateXmlFile call
        /// throws, or an index falls outside its array, the runtime wraps the exception in a
        /// TypeInitializationException. After that, every later use of VectorOptions throws again,
        /// so a fault here makes the whole type unusable.
        /// </summary>
        static VectorOptions() {
            // new ushort[n] needs n to be zero or more. A negative length from SaveLine throws
            // OverflowException at this line, before anything is assigned. A length of zero gives
            // an empty array, which the next call still receives.
            ushort[] lineAvailableLocal = new ushort[PaneManagerContextEditor.SaveLine(76131)];
            // The array is passed by reference, so ToggleDatabase can write into the same array
            // object that the next line stores. The second argument is always the size literal
            // plus 4 (76131 and 76135 here), and each of the five ushort blocks follows this
            // pattern.
            PaneManagerContextEditor.ToggleDatabase(lineAvailableLocal, 76135);
            // The field is assigned only after ToggleDatabase returns. If that call throws,
            // lineAvailable keeps its default null and the type initializer fails as described
            // above.
            lineAvailable = lineAvailableLocal;
            // Same three steps as lineAvailable: size the array from SaveLine, hand it to
            // ToggleDatabase with the literal plus 4 (76595 and 76599), then publish it.
            ushort[] managerInitializedLocal = new ushort[PaneManagerContextEditor.SaveLine(76595)];
            PaneManagerContextEditor.ToggleDatabase(managerInitializedLocal, 76599);
            // Published only once ToggleDatabase has returned for this array, following the same
            // order as the other ushort tables.
            managerInitialized = managerInitializedLocal;
            // Third repetition of the size, fill, publish sequence, using 76933 for the length and
            // 76937 for the ToggleDatabase call.
            ushort[] activeMessageLocal = new ushort[PaneManagerContextEditor.SaveLine(76933)];
            PaneManagerContextEditor.ToggleDatabase(activeMessageLocal, 76937);
            activeMessage = activeMessageLocal;
            // Fourth repetition, using 77113 for the length and 77117 for ToggleDatabase.
            ushort[] lastPropStoreLocal = new ushort[PaneManagerContextEditor.SaveLine(77113)];
            PaneManagerContextEditor.ToggleDatabase(lastPropStoreLocal, 77117);
            lastPropStore = lastPropStoreLocal;
            // Fifth and last ushort table, using 77631 for the length and 77635 for
            // ToggleDatabase. The string table is built after all five ushort fields have been
            // assigned.
            ushort[] childVariableLocal = new ushort[PaneManagerContextEditor.SaveLine(77631)];
            PaneManagerContextEditor.ToggleDatabase(childVariableLocal, 77635);
            childVariable = childVariableLocal;
            // The string table is sized by SaveLine(78149), and every slot index below comes from
            // a later SaveLine call. In the shown code the index literals start at 78153 and rise
            // by 4 on each line, so a new entry is added by continuing that sequence. The array
            // must be long enough for every index SaveLine returns, or the assignment throws
            // IndexOutOfRangeException.
            string[] messageCollectionLocal = new string[PaneManagerContextEditor.SaveLine(78149)];
            // Each assignment takes two steps. SaveLine turns its literal into the slot index, and
            // NavigateXmlFile turns its own literal into the string stored there. The two literals
            // vary independently: the index literal steps by 4 while the NavigateXmlFile argument
            // follows no fixed stride, so neither can be worked out from the other.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78153)] = IconConverterContextEditor.NavigateXmlFile(34631);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78157)] = IconConverterContextEditor.NavigateXmlFile(34646);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78161)] = IconConverterContextEditor.NavigateXmlFile(34657);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78165)] = IconConverterContextEditor.NavigateXmlFile(34670);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78169)] = IconConverterContextEditor.NavigateXmlFile(34687);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78173)] = IconConverterContextEditor.NavigateXmlFile(34708);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78177)] = IconConverterContextEditor.NavigateXmlFile(34721);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78181)] = IconConverterContextEditor.NavigateXmlFile(34736);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78185)] = IconConverterContextEditor.NavigateXmlFile(34755);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78189)] = IconConverterContextEditor.NavigateXmlFile(34776);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78193)] = IconConverterContextEditor.NavigateXmlFile(34795);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78197)] = IconConverterContextEditor.NavigateXmlFile(34816);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78201)] = IconConverterContextEditor.NavigateXmlFile(34833);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78205)] = IconConverterContextEditor.NavigateXmlFile(34842);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78209)] = IconConverterContextEditor.NavigateXmlFile(34853);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78213)] = IconConverterContextEditor.NavigateXmlFile(34866);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78217)] = IconConverterContextEditor.NavigateXmlFile(34879);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78221)] = IconConverterContextEditor.NavigateXmlFile(34890);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78225)] = IconConverterContextEditor.NavigateXmlFile(34899);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78229)] = IconConverterContextEditor.NavigateXmlFile(34906);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78233)] = IconConverterContextEditor.NavigateXmlFile(34913);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78237)] = IconConverterContextEditor.NavigateXmlFile(34924);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78241)] = IconConverterContextEditor.NavigateXmlFile(34933);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78245)] = IconConverterContextEditor.NavigateXmlFile(34942);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78249)] = IconConverterContextEditor.NavigateXmlFile(34949);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78253)] = IconConverterContextEditor.NavigateXmlFile(34960);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78257)] = IconConverterContextEditor.NavigateXmlFile(34971);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78261)] = IconConverterContextEditor.NavigateXmlFile(34980);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78265)] = IconConverterContextEditor.NavigateXmlFile(34991);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78269)] = IconConverterContextEditor.NavigateXmlFile(35010);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78273)] = IconConverterContextEditor.NavigateXmlFile(35019);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78277)] = IconConverterContextEditor.NavigateXmlFile(35030);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78281)] = IconConverterContextEditor.NavigateXmlFile(35045);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78285)] = IconConverterContextEditor.NavigateXmlFile(35062);
            // In most lines the NavigateXmlFile argument is larger than the one on the line
            // before, but here and in a few later lines a much smaller argument appears (1308,
            // 13887, 19568 and others). The string slots are still written in rising index-literal
            // order, so the order of the NavigateXmlFile arguments has no effect on where each
            // string lands.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78289)] = IconConverterContextEditor.NavigateXmlFile(1308);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78293)] = IconConverterContextEditor.NavigateXmlFile(13887);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78297)] = IconConverterContextEditor.NavigateXmlFile(35067);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78301)] = IconConverterContextEditor.NavigateXmlFile(35070);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78305)] = IconConverterContextEditor.NavigateXmlFile(35073);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78309)] = IconConverterContextEditor.NavigateXmlFile(19568);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78313)] = IconConverterContextEditor.NavigateXmlFile(35076);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78317)] = IconConverterContextEditor.NavigateXmlFile(35079);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78321)] = IconConverterContextEditor.NavigateXmlFile(35082);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78325)] = IconConverterContextEditor.NavigateXmlFile(35085);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78329)] = IconConverterContextEditor.NavigateXmlFile(35088);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78333)] = IconConverterContextEditor.NavigateXmlFile(35091);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78337)] = IconConverterContextEditor.NavigateXmlFile(35094);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78341)] = IconConverterContextEditor.NavigateXmlFile(35097);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78345)] = IconConverterContextEditor.NavigateXmlFile(35100);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78349)] = IconConverterContextEditor.NavigateXmlFile(35103);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78353)] = IconConverterContextEditor.NavigateXmlFile(35106);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78357)] = IconConverterContextEditor.NavigateXmlFile(35109);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78361)] = IconConverterContextEditor.NavigateXmlFile(35112);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78365)] = IconConverterContextEditor.NavigateXmlFile(35115);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78369)] = IconConverterContextEditor.NavigateXmlFile(21961);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78373)] = IconConverterContextEditor.NavigateXmlFile(35118);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78377)] = IconConverterContextEditor.NavigateXmlFile(35121);
            // If two lines ever produced the same index from SaveLine, the later assignment would
            // overwrite the earlier one without any error. The order of these lines would then
            // decide which string remains in that slot.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78381)] = IconConverterContextEditor.NavigateXmlFile(1311);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78385)] = IconConverterContextEditor.NavigateXmlFile(35124);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78389)] = IconConverterContextEditor.NavigateXmlFile(35127);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78393)] = IconConverterContextEditor.NavigateXmlFile(35130);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78397)] = IconConverterContextEditor.NavigateXmlFile(35153);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78401)] = IconConverterContextEditor.NavigateXmlFile(35172);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78405)] = IconConverterContextEditor.NavigateXmlFile(35197);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78409)] = IconConverterContextEditor.NavigateXmlFile(35220);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78413)] = IconConverterContextEditor.NavigateXmlFile(35241);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78417)] = IconConverterContextEditor.NavigateXmlFile(35260);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78421)] = IconConverterContextEditor.NavigateXmlFile(35263);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78425)] = IconConverterContextEditor.NavigateXmlFile(35266);
            // Every assignment here runs inside the static constructor. An exception from
            // NavigateXmlFile, such as one caused by a literal it cannot handle, ends the
            // constructor at that line, and messageCollection stays null.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78429)] = IconConverterContextEditor.NavigateXmlFile(33389);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78433)] = IconConverterContextEditor.NavigateXmlFile(35269);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78437)] = IconConverterContextEditor.NavigateXmlFile(21785);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78441)] = IconConverterContextEditor.NavigateXmlFile(33787);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78445)] = IconConverterContextEditor.NavigateXmlFile(35272);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78449)] = IconConverterContextEditor.NavigateXmlFile(35275);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78453)] = IconConverterContextEditor.NavigateXmlFile(35278);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78457)] = IconConverterContextEditor.NavigateXmlFile(35281);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78461)] = IconConverterContextEditor.NavigateXmlFile(35284);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78465)] = IconConverterContextEditor.NavigateXmlFile(35287);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78469)] = IconConverterContextEditor.NavigateXmlFile(35290);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78473)] = IconConverterContextEditor.NavigateXmlFile(21320);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78477)] = IconConverterContextEditor.NavigateXmlFile(35293);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78481)] = IconConverterContextEditor.NavigateXmlFile(35296);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78485)] = IconConverterContextEditor.NavigateXmlFile(35299);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78489)] = IconConverterContextEditor.NavigateXmlFile(35302);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78493)] = IconConverterContextEditor.NavigateXmlFile(35305);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78497)] = IconConverterContextEditor.NavigateXmlFile(35308);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78501)] = IconConverterContextEditor.NavigateXmlFile(35311);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78505)] = IconConverterContextEditor.NavigateXmlFile(35314);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78509)] = IconConverterContextEditor.NavigateXmlFile(1314);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78513)] = IconConverterContextEditor.NavigateXmlFile(35317);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78517)] = IconConverterContextEditor.NavigateXmlFile(35320);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78521)] = IconConverterContextEditor.NavigateXmlFile(35323);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78525)] = IconConverterContextEditor.NavigateXmlFile(35342);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78529)] = IconConverterContextEditor.NavigateXmlFile(35349);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78533)] = IconConverterContextEditor.NavigateXmlFile(35370);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78537)] = IconConverterContextEditor.NavigateXmlFile(35391);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78541)] = IconConverterContextEditor.NavigateXmlFile(35412);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78545)] = IconConverterContextEditor.NavigateXmlFile(35421);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78549)] = IconConverterContextEditor.NavigateXmlFile(35438);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78553)] = IconConverterContextEditor.NavigateXmlFile(35455);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78557)] = IconConverterContextEditor.NavigateXmlFile(35462);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78561)] = IconConverterContextEditor.NavigateXmlFile(35475);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78565)] = IconConverterContextEditor.NavigateXmlFile(35490);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78569)] = IconConverterContextEditor.NavigateXmlFile(35507);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78573)] = IconConverterContextEditor.NavigateXmlFile(35530);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78577)] = IconConverterContextEditor.NavigateXmlFile(35555);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78581)] = IconConverterContextEditor.NavigateXmlFile(35582);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78585)] = IconConverterContextEditor.NavigateXmlFile(35609);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78589)] = IconConverterContextEditor.NavigateXmlFile(35638);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78593)] = IconConverterContextEditor.NavigateXmlFile(35643);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78597)] = IconConverterContextEditor.NavigateXmlFile(35648);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78601)] = IconConverterContextEditor.NavigateXmlFile(35661);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78605)] = IconConverterContextEditor.NavigateXmlFile(35674);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78609)] = IconConverterContextEditor.NavigateXmlFile(35693);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78613)] = IconConverterContextEditor.NavigateXmlFile(35722);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78617)] = IconConverterContextEditor.NavigateXmlFile(35741);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78621)] = IconConverterContextEditor.NavigateXmlFile(35754);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78625)] = IconConverterContextEditor.NavigateXmlFile(35783);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78629)] = IconConverterContextEditor.NavigateXmlFile(35808);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78633)] = IconConverterContextEditor.NavigateXmlFile(35835);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78637)] = IconConverterContextEditor.NavigateXmlFile(35864);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78641)] = IconConverterContextEditor.NavigateXmlFile(35881);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78645)] = IconConverterContextEditor.NavigateXmlFile(35904);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78649)] = IconConverterContextEditor.NavigateXmlFile(35929);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78653)] = IconConverterContextEditor.NavigateXmlFile(35940);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78657)] = IconConverterContextEditor.NavigateXmlFile(35951);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78661)] = IconConverterContextEditor.NavigateXmlFile(35972);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78665)] = IconConverterContextEditor.NavigateXmlFile(35983);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78669)] = IconConverterContextEditor.NavigateXmlFile(35996);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78673)] = IconConverterContextEditor.NavigateXmlFile(36007);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78677)] = IconConverterContextEditor.NavigateXmlFile(36026);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78681)] = IconConverterContextEditor.NavigateXmlFile(36043);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78685)] = IconConverterContextEditor.NavigateXmlFile(36052);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78689)] = IconConverterContextEditor.NavigateXmlFile(36067);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78693)] = IconConverterContextEditor.NavigateXmlFile(36092);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78697)] = IconConverterContextEditor.NavigateXmlFile(36105);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78701)] = IconConverterContextEditor.NavigateXmlFile(36116);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78705)] = IconConverterContextEditor.NavigateXmlFile(36129);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78709)] = IconConverterContextEditor.NavigateXmlFile(36134);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78713)] = IconConverterContextEditor.NavigateXmlFile(36157);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78717)] = IconConverterContextEditor.NavigateXmlFile(36170);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78721)] = IconConverterContextEditor.NavigateXmlFile(36183);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78725)] = IconConverterContextEditor.NavigateXmlFile(36188);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78729)] = IconConverterContextEditor.NavigateXmlFile(36213);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78733)] = IconConverterContextEditor.NavigateXmlFile(36218);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78737)] = IconConverterContextEditor.NavigateXmlFile(36235);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78741)] = IconConverterContextEditor.NavigateXmlFile(36248);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78745)] = IconConverterContextEditor.NavigateXmlFile(36261);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78749)] = IconConverterContextEditor.NavigateXmlFile(36266);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78753)] = IconConverterContextEditor.NavigateXmlFile(36287);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78757)] = IconConverterContextEditor.NavigateXmlFile(36310);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78761)] = IconConverterContextEditor.NavigateXmlFile(36331);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78765)] = IconConverterContextEditor.NavigateXmlFile(36336);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78769)] = IconConverterContextEditor.NavigateXmlFile(36355);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78773)] = IconConverterContextEditor.NavigateXmlFile(36362);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78777)] = IconConverterContextEditor.NavigateXmlFile(36377);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78781)] = IconConverterContextEditor.NavigateXmlFile(36396);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78785)] = IconConverterContextEditor.NavigateXmlFile(36407);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78789)] = IconConverterContextEditor.NavigateXmlFile(36428);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78793)] = IconConverterContextEditor.NavigateXmlFile(36441);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78797)] = IconConverterContextEditor.NavigateXmlFile(36460);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78801)] = IconConverterContextEditor.NavigateXmlFile(36473);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78805)] = IconConverterContextEditor.NavigateXmlFile(36484);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78809)] = IconConverterContextEditor.NavigateXmlFile(36511);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78813)] = IconConverterContextEditor.NavigateXmlFile(36534);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78817)] = IconConverterContextEditor.NavigateXmlFile(36555);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78821)] = IconConverterContextEditor.NavigateXmlFile(36566);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78825)] = IconConverterContextEditor.NavigateXmlFile(36573);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78829)] = IconConverterContextEditor.NavigateXmlFile(36590);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78833)] = IconConverterContextEditor.NavigateXmlFile(36617);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78837)] = IconConverterContextEditor.NavigateXmlFile(36636);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78841)] = IconConverterContextEditor.NavigateXmlFile(36649);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78845)] = IconConverterContextEditor.NavigateXmlFile(36672);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78849)] = IconConverterContextEditor.NavigateXmlFile(36691);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78853)] = IconConverterContextEditor.NavigateXmlFile(36704);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78857)] = IconConverterContextEditor.NavigateXmlFile(36715);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78861)] = IconConverterContextEditor.NavigateXmlFile(36728);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78865)] = IconConverterContextEditor.NavigateXmlFile(36745);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78869)] = IconConverterContextEditor.NavigateXmlFile(36758);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78873)] = IconConverterContextEditor.NavigateXmlFile(36781);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78877)] = IconConverterContextEditor.NavigateXmlFile(36800);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78881)] = IconConverterContextEditor.NavigateXmlFile(36813);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78885)] = IconConverterContextEditor.NavigateXmlFile(36826);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78889)] = IconConverterContextEditor.NavigateXmlFile(36849);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78893)] = IconConverterContextEditor.NavigateXmlFile(36868);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78897)] = IconConverterContextEditor.NavigateXmlFile(36881);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78901)] = IconConverterContextEditor.NavigateXmlFile(36894);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78905)] = IconConverterContextEditor.NavigateXmlFile(36907);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78909)] = IconConverterContextEditor.NavigateXmlFile(36930);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78913)] = IconConverterContextEditor.NavigateXmlFile(36949);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78917)] = IconConverterContextEditor.NavigateXmlFile(36962);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78921)] = IconConverterContextEditor.NavigateXmlFile(36975);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78925)] = IconConverterContextEditor.NavigateXmlFile(36988);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78929)] = IconConverterContextEditor.NavigateXmlFile(37001);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78933)] = IconConverterContextEditor.NavigateXmlFile(37024);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78937)] = IconConverterContextEditor.NavigateXmlFile(37043);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78941)] = IconConverterContextEditor.NavigateXmlFile(37056);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78945)] = IconConverterContextEditor.NavigateXmlFile(37069);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78949)] = IconConverterContextEditor.NavigateXmlFile(37088);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78953)] = IconConverterContextEditor.NavigateXmlFile(37101);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78957)] = IconConverterContextEditor.NavigateXmlFile(37114);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78961)] = IconConverterContextEditor.NavigateXmlFile(37137);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78965)] = IconConverterContextEditor.NavigateXmlFile(37156);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78969)] = IconConverterContextEditor.NavigateXmlFile(37169);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78973)] = IconConverterContextEditor.NavigateXmlFile(37180);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78977)] = IconConverterContextEditor.NavigateXmlFile(37193);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78981)] = IconConverterContextEditor.NavigateXmlFile(37210);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78985)] = IconConverterContextEditor.NavigateXmlFile(37223);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78989)] = IconConverterContextEditor.NavigateXmlFile(37246);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78993)] = IconConverterContextEditor.NavigateXmlFile(37265);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(78997)] = IconConverterContextEditor.NavigateXmlFile(37278);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79001)] = IconConverterContextEditor.NavigateXmlFile(37291);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79005)] = IconConverterContextEditor.NavigateXmlFile(37314);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79009)] = IconConverterContextEditor.NavigateXmlFile(37333);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79013)] = IconConverterContextEditor.NavigateXmlFile(37346);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79017)] = IconConverterContextEditor.NavigateXmlFile(37359);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79021)] = IconConverterContextEditor.NavigateXmlFile(37372);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79025)] = IconConverterContextEditor.NavigateXmlFile(37395);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79029)] = IconConverterContextEditor.NavigateXmlFile(37414);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79033)] = IconConverterContextEditor.NavigateXmlFile(37427);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79037)] = IconConverterContextEditor.NavigateXmlFile(37440);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79041)] = IconConverterContextEditor.NavigateXmlFile(37453);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79045)] = IconConverterContextEditor.NavigateXmlFile(37466);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79049)] = IconConverterContextEditor.NavigateXmlFile(37489);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79053)] = IconConverterContextEditor.NavigateXmlFile(37508);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79057)] = IconConverterContextEditor.NavigateXmlFile(37521);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79061)] = IconConverterContextEditor.NavigateXmlFile(37534);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79065)] = IconConverterContextEditor.NavigateXmlFile(37553);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79069)] = IconConverterContextEditor.NavigateXmlFile(37566);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79073)] = IconConverterContextEditor.NavigateXmlFile(37589);
            // Some NavigateXmlFile arguments here jump by 35 or more from one line to the next,
            // while elsewhere they step by as little as 3. The table index is unaffected, because
            // it comes only from the SaveLine literal on the same line.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79077)] = IconConverterContextEditor.NavigateXmlFile(37624);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79081)] = IconConverterContextEditor.NavigateXmlFile(37653);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79085)] = IconConverterContextEditor.NavigateXmlFile(37682);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79089)] = IconConverterContextEditor.NavigateXmlFile(37711);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79093)] = IconConverterContextEditor.NavigateXmlFile(37732);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79097)] = IconConverterContextEditor.NavigateXmlFile(37767);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79101)] = IconConverterContextEditor.NavigateXmlFile(37804);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79105)] = IconConverterContextEditor.NavigateXmlFile(37833);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79109)] = IconConverterContextEditor.NavigateXmlFile(37862);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79113)] = IconConverterContextEditor.NavigateXmlFile(37887);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79117)] = IconConverterContextEditor.NavigateXmlFile(37910);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79121)] = IconConverterContextEditor.NavigateXmlFile(37933);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79125)] = IconConverterContextEditor.NavigateXmlFile(37960);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79129)] = IconConverterContextEditor.NavigateXmlFile(37985);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79133)] = IconConverterContextEditor.NavigateXmlFile(38010);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79137)] = IconConverterContextEditor.NavigateXmlFile(38033);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79141)] = IconConverterContextEditor.NavigateXmlFile(38060);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79145)] = IconConverterContextEditor.NavigateXmlFile(38087);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79149)] = IconConverterContextEditor.NavigateXmlFile(38112);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79153)] = IconConverterContextEditor.NavigateXmlFile(38139);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79157)] = IconConverterContextEditor.NavigateXmlFile(38178);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79161)] = IconConverterContextEditor.NavigateXmlFile(38207);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79165)] = IconConverterContextEditor.NavigateXmlFile(38234);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79169)] = IconConverterContextEditor.NavigateXmlFile(38253);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79173)] = IconConverterContextEditor.NavigateXmlFile(38272);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79177)] = IconConverterContextEditor.NavigateXmlFile(38297);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79181)] = IconConverterContextEditor.NavigateXmlFile(38316);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79185)] = IconConverterContextEditor.NavigateXmlFile(38335);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79189)] = IconConverterContextEditor.NavigateXmlFile(38354);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79193)] = IconConverterContextEditor.NavigateXmlFile(38373);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79197)] = IconConverterContextEditor.NavigateXmlFile(38392);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79201)] = IconConverterContextEditor.NavigateXmlFile(38411);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79205)] = IconConverterContextEditor.NavigateXmlFile(38430);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79209)] = IconConverterContextEditor.NavigateXmlFile(38449);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79213)] = IconConverterContextEditor.NavigateXmlFile(38468);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79217)] = IconConverterContextEditor.NavigateXmlFile(38487);
            // Each line does the same thing whatever its position. Adding a line writes one more
            // slot, as long as SaveLine keeps that index inside the length returned by
            // SaveLine(78149).
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79221)] = IconConverterContextEditor.NavigateXmlFile(38492);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79225)] = IconConverterContextEditor.NavigateXmlFile(38499);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79229)] = IconConverterContextEditor.NavigateXmlFile(38506);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79233)] = IconConverterContextEditor.NavigateXmlFile(38541);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79237)] = IconConverterContextEditor.NavigateXmlFile(38578);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79241)] = IconConverterContextEditor.NavigateXmlFile(38609);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79245)] = IconConverterContextEditor.NavigateXmlFile(38638);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79249)] = IconConverterContextEditor.NavigateXmlFile(38659);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79253)] = IconConverterContextEditor.NavigateXmlFile(38672);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79257)] = IconConverterContextEditor.NavigateXmlFile(38685);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79261)] = IconConverterContextEditor.NavigateXmlFile(38698);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79265)] = IconConverterContextEditor.NavigateXmlFile(38711);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79269)] = IconConverterContextEditor.NavigateXmlFile(38724);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79273)] = IconConverterContextEditor.NavigateXmlFile(38737);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79277)] = IconConverterContextEditor.NavigateXmlFile(38750);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79281)] = IconConverterContextEditor.NavigateXmlFile(38763);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79285)] = IconConverterContextEditor.NavigateXmlFile(38776);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79289)] = IconConverterContextEditor.NavigateXmlFile(38789);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79293)] = IconConverterContextEditor.NavigateXmlFile(38802);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79297)] = IconConverterContextEditor.NavigateXmlFile(38815);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79301)] = IconConverterContextEditor.NavigateXmlFile(38828);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79305)] = IconConverterContextEditor.NavigateXmlFile(38841);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79309)] = IconConverterContextEditor.NavigateXmlFile(38854);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79313)] = IconConverterContextEditor.NavigateXmlFile(38867);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79317)] = IconConverterContextEditor.NavigateXmlFile(38880);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79321)] = IconConverterContextEditor.NavigateXmlFile(38893);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79325)] = IconConverterContextEditor.NavigateXmlFile(38906);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79329)] = IconConverterContextEditor.NavigateXmlFile(38919);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79333)] = IconConverterContextEditor.NavigateXmlFile(38932);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79337)] = IconConverterContextEditor.NavigateXmlFile(38945);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79341)] = IconConverterContextEditor.NavigateXmlFile(38958);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79345)] = IconConverterContextEditor.NavigateXmlFile(38971);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79349)] = IconConverterContextEditor.NavigateXmlFile(38984);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79353)] = IconConverterContextEditor.NavigateXmlFile(38997);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79357)] = IconConverterContextEditor.NavigateXmlFile(39024);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79361)] = IconConverterContextEditor.NavigateXmlFile(39043);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79365)] = IconConverterContextEditor.NavigateXmlFile(39056);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79369)] = IconConverterContextEditor.NavigateXmlFile(39077);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79373)] = IconConverterContextEditor.NavigateXmlFile(39108);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79377)] = IconConverterContextEditor.NavigateXmlFile(39133);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79381)] = IconConverterContextEditor.NavigateXmlFile(39156);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79385)] = IconConverterContextEditor.NavigateXmlFile(39179);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79389)] = IconConverterContextEditor.NavigateXmlFile(39202);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79393)] = IconConverterContextEditor.NavigateXmlFile(39229);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79397)] = IconConverterContextEditor.NavigateXmlFile(39250);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79401)] = IconConverterContextEditor.NavigateXmlFile(39271);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79405)] = IconConverterContextEditor.NavigateXmlFile(39300);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79409)] = IconConverterContextEditor.NavigateXmlFile(39323);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79413)] = IconConverterContextEditor.NavigateXmlFile(39344);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79417)] = IconConverterContextEditor.NavigateXmlFile(39373);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79421)] = IconConverterContextEditor.NavigateXmlFile(39396);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79425)] = IconConverterContextEditor.NavigateXmlFile(39415);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79429)] = IconConverterContextEditor.NavigateXmlFile(39440);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79433)] = IconConverterContextEditor.NavigateXmlFile(39475);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79437)] = IconConverterContextEditor.NavigateXmlFile(39494);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79441)] = IconConverterContextEditor.NavigateXmlFile(39519);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79445)] = IconConverterContextEditor.NavigateXmlFile(39542);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79449)] = IconConverterContextEditor.NavigateXmlFile(39567);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79453)] = IconConverterContextEditor.NavigateXmlFile(39584);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79457)] = IconConverterContextEditor.NavigateXmlFile(39603);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79461)] = IconConverterContextEditor.NavigateXmlFile(39628);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79465)] = IconConverterContextEditor.NavigateXmlFile(39653);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79469)] = IconConverterContextEditor.NavigateXmlFile(39678);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79473)] = IconConverterContextEditor.NavigateXmlFile(39701);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79477)] = IconConverterContextEditor.NavigateXmlFile(39728);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79481)] = IconConverterContextEditor.NavigateXmlFile(39755);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79485)] = IconConverterContextEditor.NavigateXmlFile(39780);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79489)] = IconConverterContextEditor.NavigateXmlFile(39805);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79493)] = IconConverterContextEditor.NavigateXmlFile(39828);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79497)] = IconConverterContextEditor.NavigateXmlFile(39851);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79501)] = IconConverterContextEditor.NavigateXmlFile(39878);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79505)] = IconConverterContextEditor.NavigateXmlFile(39903);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79509)] = IconConverterContextEditor.NavigateXmlFile(39928);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79513)] = IconConverterContextEditor.NavigateXmlFile(39951);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79517)] = IconConverterContextEditor.NavigateXmlFile(39978);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79521)] = IconConverterContextEditor.NavigateXmlFile(40005);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79525)] = IconConverterContextEditor.NavigateXmlFile(40030);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79529)] = IconConverterContextEditor.NavigateXmlFile(40055);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79533)] = IconConverterContextEditor.NavigateXmlFile(40084);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79537)] = IconConverterContextEditor.NavigateXmlFile(40113);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79541)] = IconConverterContextEditor.NavigateXmlFile(40140);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79545)] = IconConverterContextEditor.NavigateXmlFile(40163);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79549)] = IconConverterContextEditor.NavigateXmlFile(40186);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79553)] = IconConverterContextEditor.NavigateXmlFile(40219);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79557)] = IconConverterContextEditor.NavigateXmlFile(40242);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79561)] = IconConverterContextEditor.NavigateXmlFile(40271);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79565)] = IconConverterContextEditor.NavigateXmlFile(40292);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79569)] = IconConverterContextEditor.NavigateXmlFile(40307);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79573)] = IconConverterContextEditor.NavigateXmlFile(40334);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79577)] = IconConverterContextEditor.NavigateXmlFile(40357);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79581)] = IconConverterContextEditor.NavigateXmlFile(40380);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79585)] = IconConverterContextEditor.NavigateXmlFile(40413);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79589)] = IconConverterContextEditor.NavigateXmlFile(40442);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79593)] = IconConverterContextEditor.NavigateXmlFile(40465);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79597)] = IconConverterContextEditor.NavigateXmlFile(40488);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79601)] = IconConverterContextEditor.NavigateXmlFile(40521);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79605)] = IconConverterContextEditor.NavigateXmlFile(40550);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79609)] = IconConverterContextEditor.NavigateXmlFile(40567);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79613)] = IconConverterContextEditor.NavigateXmlFile(40590);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79617)] = IconConverterContextEditor.NavigateXmlFile(40613);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79621)] = IconConverterContextEditor.NavigateXmlFile(40636);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79625)] = IconConverterContextEditor.NavigateXmlFile(40669);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79629)] = IconConverterContextEditor.NavigateXmlFile(40692);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79633)] = IconConverterContextEditor.NavigateXmlFile(40721);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79637)] = IconConverterContextEditor.NavigateXmlFile(40736);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79641)] = IconConverterContextEditor.NavigateXmlFile(40759);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79645)] = IconConverterContextEditor.NavigateXmlFile(40782);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79649)] = IconConverterContextEditor.NavigateXmlFile(40805);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79653)] = IconConverterContextEditor.NavigateXmlFile(40838);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79657)] = IconConverterContextEditor.NavigateXmlFile(40867);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79661)] = IconConverterContextEditor.NavigateXmlFile(40890);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79665)] = IconConverterContextEditor.NavigateXmlFile(40911);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79669)] = IconConverterContextEditor.NavigateXmlFile(40940);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79673)] = IconConverterContextEditor.NavigateXmlFile(40947);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79677)] = IconConverterContextEditor.NavigateXmlFile(40962);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79681)] = IconConverterContextEditor.NavigateXmlFile(40977);
            // Another line whose NavigateXmlFile argument, 19658, is far lower than its
            // neighbours. Like the earlier cases, it changes only which string is fetched, not
            // which slot receives it.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79685)] = IconConverterContextEditor.NavigateXmlFile(19658);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79689)] = IconConverterContextEditor.NavigateXmlFile(40992);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79693)] = IconConverterContextEditor.NavigateXmlFile(41001);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79697)] = IconConverterContextEditor.NavigateXmlFile(41010);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79701)] = IconConverterContextEditor.NavigateXmlFile(41021);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79705)] = IconConverterContextEditor.NavigateXmlFile(41034);
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79709)] = IconConverterContextEditor.NavigateXmlFile(41049);
            // Last slot assignment, with index literal 79713. That is 391 assignments after 78149:
            // (79713 − 78149) / 4 = 391. Any slot left unwritten still holds null when the table
            // is published.
            messageCollectionLocal[PaneManagerContextEditor.SaveLine(79713)] = IconConverterContextEditor.NavigateXmlFile(41060);
            // The string table becomes visible through messageCollection only here, after every
            // slot assignment has run. This is the constructor's last step, so no code reading the
            // field after type initialization can see a partly filled table.
            messageCollection = messageCollectionLocal;
        }

        /// <summary>
        /// Takes no arguments and sets nothing. All of the data lives in the static fields, and the
        /// runtime guarantees the static constructor has already finished before this body runs.
        /// </summary>
        public VectorOptions() {
        }
    }
}
