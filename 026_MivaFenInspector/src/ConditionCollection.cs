/*
 * Builds six lookup tables once, when the type is first used: five ushort arrays and one string
 * array, all exposed as internal static fields for other code in the assembly. The static
 * constructor creates every array using a length returned by PaneScopeAspectDesigner.HideSolution.
 * It fills the ushort arrays by passing each one to PaneScopeAspectDesigner.SplitBookmark. It
 * fills the string array slot by slot, using slot positions from HideSolution and values from
 * ImageOptionsAspectDesigner.BuildDomain. Each finished array is stored in its field only after it
 * is filled, so the fields stay null until the constructor runs and then point to complete arrays.
 * The class has no instance members, and nothing else in this file reads or changes the tables.
 */
namespace MivaFen.Inspector {
    
    
    /// <summary>
    /// Serves only as a holder for static tables; nothing here creates an instance, and every
    /// member is static, so the type is used through its fields alone.
    /// </summary>
    internal class ConditionCollection {
        
        /// <summary>
        /// First of the five ushort tables; its length and contents come from the first pair of
        /// calls in the static constructor. The field is static and not readonly, so it holds
        /// whatever array was last assigned to it; within this type that is only the assignment in
        /// the static constructor.
        /// </summary>
        internal static ushort[] firstContainer;
        
        /// <summary>
        /// Second ushort table, built by the second size-then-fill pair in the static constructor
        /// in the same way as firstContainer.
        /// </summary>
        internal static ushort[] activeAddress;
        
        /// <summary>
        /// Third ushort table; its length comes from HideSolution(77124), and SplitBookmark fills
        /// it with key 77128.
        /// </summary>
        internal static ushort[] userDataDisposed;
        
        /// <summary>
        /// Fourth ushort table; its length comes from HideSolution(77304), and SplitBookmark fills
        /// it with key 77308.
        /// </summary>
        internal static ushort[] currentNode;
        
        /// <summary>
        /// Fifth and last ushort table; its length comes from HideSolution(77822), and
        /// SplitBookmark fills it with key 77826.
        /// </summary>
        internal static ushort[] addressSet;
        
        /// <summary>
        /// String table filled entry by entry in the static constructor. There are 391 assignments,
        /// each putting one BuildDomain result into a slot chosen by a HideSolution call. Any slot
        /// not reached by those assignments keeps the default value for string, which is null.
        /// </summary>
        internal static string[] queryHeader;
        
        /// <summary>
        /// Runs once per application domain, before the first access to any static member of this
        /// class, as the runtime guarantees for a static constructor. If any call inside it throws,
        /// for example because an index is out of range, the runtime reports a
        /// TypeInitializationException. Every later access to the type then fails the same way
        /// instead of seeing half-built tables. The five ushort tables are built first, then the
        /// string table, which matches the order of the field declarations.
        /// </summary>
        static ConditionCollection() {
            // Each ushort table is built in three steps: take a length from HideSolution, let
            // SplitBookmark write into the new array, then publish the array in the field. The key
            // given to SplitBookmark is always 4 more than the one given to HideSolution: here
            // 76322 sets the size and 76326 the fill. Because the array is created first and
            // passed by reference, SplitBookmark can only change its elements and cannot resize
            // it. A length of zero from HideSolution would give an empty but non-null table.
            ushort[] bookmarkInferenceGenerator = new ushort[PaneScopeAspectDesigner.HideSolution(76322)]; PaneScopeAspectDesigner.SplitBookmark(bookmarkInferenceGenerator, 76326); firstContainer = bookmarkInferenceGenerator;
            // Same size, fill, publish pattern as the line above, with keys 76786 for the length
            // and 76790 for the fill. The result goes to activeAddress.
            ushort[] solutionProcess = new ushort[PaneScopeAspectDesigner.HideSolution(76786)]; PaneScopeAspectDesigner.SplitBookmark(solutionProcess, 76790); activeAddress = solutionProcess;
            // Builds userDataDisposed with the same three steps; the length key 77124 and fill key
            // 77128 again differ by 4.
            ushort[] layoutRender = new ushort[PaneScopeAspectDesigner.HideSolution(77124)]; PaneScopeAspectDesigner.SplitBookmark(layoutRender, 77128); userDataDisposed = layoutRender;
            // Builds currentNode; the 77304 and 77308 pair keeps the same gap of 4 between size
            // key and fill key.
            ushort[] pipelineCalculate = new ushort[PaneScopeAspectDesigner.HideSolution(77304)]; PaneScopeAspectDesigner.SplitBookmark(pipelineCalculate, 77308); currentNode = pipelineCalculate;
            // Builds the last ushort table, addressSet, from keys 77822 and 77826. After this line
            // all five ushort fields are set, before any work starts on the string table.
            ushort[] facilityGenerator = new ushort[PaneScopeAspectDesigner.HideSolution(77822)]; PaneScopeAspectDesigner.SplitBookmark(facilityGenerator, 77826); addressSet = facilityGenerator;
            // Allocates the string table with a length from HideSolution(78340) and starts filling
            // it. Slot keys begin at 78344, 4 past the size key, and rise by 4 on every
            // assignment. On this line they go from 78344 to 78672, which is 83 assignments. The
            // value keys passed to BuildDomain mostly rise too, but a few lower keys such as 1308,
            // 13887 and 19541 appear out of sequence. They are stored in the same way as the rest.
            // If two HideSolution calls returned the same slot, the later assignment would
            // overwrite the earlier one.
            string[] dispatcherCast = new string[PaneScopeAspectDesigner.HideSolution(78340)]; dispatcherCast[PaneScopeAspectDesigner.HideSolution(78344)] = ImageOptionsAspectDesigner.BuildDomain(34318); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78348)] = ImageOptionsAspectDesigner.BuildDomain(34333); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78352)] = ImageOptionsAspectDesigner.BuildDomain(34344); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78356)] = ImageOptionsAspectDesigner.BuildDomain(34357); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78360)] = ImageOptionsAspectDesigner.BuildDomain(34374); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78364)] = ImageOptionsAspectDesigner.BuildDomain(34395); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78368)] = ImageOptionsAspectDesigner.BuildDomain(34408); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78372)] = ImageOptionsAspectDesigner.BuildDomain(34423); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78376)] = ImageOptionsAspectDesigner.BuildDomain(34442); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78380)] = ImageOptionsAspectDesigner.BuildDomain(34463); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78384)] = ImageOptionsAspectDesigner.BuildDomain(34482); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78388)] = ImageOptionsAspectDesigner.BuildDomain(34503); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78392)] = ImageOptionsAspectDesigner.BuildDomain(34520); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78396)] = ImageOptionsAspectDesigner.BuildDomain(34529); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78400)] = ImageOptionsAspectDesigner.BuildDomain(34540); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78404)] = ImageOptionsAspectDesigner.BuildDomain(34553); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78408)] = ImageOptionsAspectDesigner.BuildDomain(34566); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78412)] = ImageOptionsAspectDesigner.BuildDomain(34577); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78416)] = ImageOptionsAspectDesigner.BuildDomain(34586); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78420)] = ImageOptionsAspectDesigner.BuildDomain(34593); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78424)] = ImageOptionsAspectDesigner.BuildDomain(34600); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78428)] = ImageOptionsAspectDesigner.BuildDomain(34611); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78432)] = ImageOptionsAspectDesigner.BuildDomain(34620); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78436)] = ImageOptionsAspectDesigner.BuildDomain(34629); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78440)] = ImageOptionsAspectDesigner.BuildDomain(34636); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78444)] = ImageOptionsAspectDesigner.BuildDomain(34647); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78448)] = ImageOptionsAspectDesigner.BuildDomain(34658); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78452)] = ImageOptionsAspectDesigner.BuildDomain(34667); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78456)] = ImageOptionsAspectDesigner.BuildDomain(34678); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78460)] = ImageOptionsAspectDesigner.BuildDomain(34697); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78464)] = ImageOptionsAspectDesigner.BuildDomain(34706); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78468)] = ImageOptionsAspectDesigner.BuildDomain(34717); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78472)] = ImageOptionsAspectDesigner.BuildDomain(34732); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78476)] = ImageOptionsAspectDesigner.BuildDomain(34749); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78480)] = ImageOptionsAspectDesigner.BuildDomain(1308); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78484)] = ImageOptionsAspectDesigner.BuildDomain(13887); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78488)] = ImageOptionsAspectDesigner.BuildDomain(34754); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78492)] = ImageOptionsAspectDesigner.BuildDomain(34757); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78496)] = ImageOptionsAspectDesigner.BuildDomain(34760); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78500)] = ImageOptionsAspectDesigner.BuildDomain(19541); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78504)] = ImageOptionsAspectDesigner.BuildDomain(34763); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78508)] = ImageOptionsAspectDesigner.BuildDomain(34766); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78512)] = ImageOptionsAspectDesigner.BuildDomain(34769); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78516)] = ImageOptionsAspectDesigner.BuildDomain(34772); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78520)] = ImageOptionsAspectDesigner.BuildDomain(34775); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78524)] = ImageOptionsAspectDesigner.BuildDomain(34778); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78528)] = ImageOptionsAspectDesigner.BuildDomain(34781); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78532)] = ImageOptionsAspectDesigner.BuildDomain(34784); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78536)] = ImageOptionsAspectDesigner.BuildDomain(34787); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78540)] = ImageOptionsAspectDesigner.BuildDomain(34790); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78544)] = ImageOptionsAspectDesigner.BuildDomain(34793); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78548)] = ImageOptionsAspectDesigner.BuildDomain(34796); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78552)] = ImageOptionsAspectDesigner.BuildDomain(34799); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78556)] = ImageOptionsAspectDesigner.BuildDomain(34802); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78560)] = ImageOptionsAspectDesigner.BuildDomain(21645); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78564)] = ImageOptionsAspectDesigner.BuildDomain(34805); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78568)] = ImageOptionsAspectDesigner.BuildDomain(34808); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78572)] = ImageOptionsAspectDesigner.BuildDomain(1311); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78576)] = ImageOptionsAspectDesigner.BuildDomain(34811); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78580)] = ImageOptionsAspectDesigner.BuildDomain(34814); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78584)] = ImageOptionsAspectDesigner.BuildDomain(34817); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78588)] = ImageOptionsAspectDesigner.BuildDomain(34840); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78592)] = ImageOptionsAspectDesigner.BuildDomain(34859); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78596)] = ImageOptionsAspectDesigner.BuildDomain(34884); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78600)] = ImageOptionsAspectDesigner.BuildDomain(34907); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78604)] = ImageOptionsAspectDesigner.BuildDomain(34928); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78608)] = ImageOptionsAspectDesigner.BuildDomain(34947); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78612)] = ImageOptionsAspectDesigner.BuildDomain(34950); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78616)] = ImageOptionsAspectDesigner.BuildDomain(34953); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78620)] = ImageOptionsAspectDesigner.BuildDomain(33076); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78624)] = ImageOptionsAspectDesigner.BuildDomain(34956); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78628)] = ImageOptionsAspectDesigner.BuildDomain(21469); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78632)] = ImageOptionsAspectDesigner.BuildDomain(33474); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78636)] = ImageOptionsAspectDesigner.BuildDomain(34959); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78640)] = ImageOptionsAspectDesigner.BuildDomain(34962); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78644)] = ImageOptionsAspectDesigner.BuildDomain(34965); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78648)] = ImageOptionsAspectDesigner.BuildDomain(34968); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78652)] = ImageOptionsAspectDesigner.BuildDomain(34971); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78656)] = ImageOptionsAspectDesigner.BuildDomain(34974); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78660)] = ImageOptionsAspectDesigner.BuildDomain(34977); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78664)] = ImageOptionsAspectDesigner.BuildDomain(34980); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78668)] = ImageOptionsAspectDesigner.BuildDomain(34983); dispatcherCast[PaneScopeAspectDesigner.HideSolution(78672)] = ImageOptionsAspectDesigner.BuildDomain(34986);
            // From here on there is one assignment per line, continuing the slot keys at 78676
            // with the same step of 4. The lines run in rising slot-key order, so their order
            // matters only if two keys map to the same slot, in which case the last one wins.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78676)] = ImageOptionsAspectDesigner.BuildDomain(34989);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78680)] = ImageOptionsAspectDesigner.BuildDomain(34992);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78684)] = ImageOptionsAspectDesigner.BuildDomain(34995);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78688)] = ImageOptionsAspectDesigner.BuildDomain(34998);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78692)] = ImageOptionsAspectDesigner.BuildDomain(35001);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78696)] = ImageOptionsAspectDesigner.BuildDomain(35004);
            // Value key 1314 breaks the rising run of BuildDomain arguments, like 1308 and 1311 on
            // the first line. The slot key 78700 still follows the step of 4, so the slot
            // placement pattern is unchanged.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78700)] = ImageOptionsAspectDesigner.BuildDomain(1314);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78704)] = ImageOptionsAspectDesigner.BuildDomain(35007);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78708)] = ImageOptionsAspectDesigner.BuildDomain(35010);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78712)] = ImageOptionsAspectDesigner.BuildDomain(35013);
            // The gaps between consecutive BuildDomain keys vary from here on, for example 35013
            // to 35032 and then 35039. Only the slot keys keep a fixed step of 4, so only those
            // can be predicted from their neighbours.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78716)] = ImageOptionsAspectDesigner.BuildDomain(35032);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78720)] = ImageOptionsAspectDesigner.BuildDomain(35039);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78724)] = ImageOptionsAspectDesigner.BuildDomain(35060);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78728)] = ImageOptionsAspectDesigner.BuildDomain(35081);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78732)] = ImageOptionsAspectDesigner.BuildDomain(35102);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78736)] = ImageOptionsAspectDesigner.BuildDomain(35111);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78740)] = ImageOptionsAspectDesigner.BuildDomain(35128);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78744)] = ImageOptionsAspectDesigner.BuildDomain(35145);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78748)] = ImageOptionsAspectDesigner.BuildDomain(35152);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78752)] = ImageOptionsAspectDesigner.BuildDomain(35165);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78756)] = ImageOptionsAspectDesigner.BuildDomain(35180);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78760)] = ImageOptionsAspectDesigner.BuildDomain(35197);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78764)] = ImageOptionsAspectDesigner.BuildDomain(35220);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78768)] = ImageOptionsAspectDesigner.BuildDomain(35245);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78772)] = ImageOptionsAspectDesigner.BuildDomain(35272);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78776)] = ImageOptionsAspectDesigner.BuildDomain(35299);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78780)] = ImageOptionsAspectDesigner.BuildDomain(35328);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78784)] = ImageOptionsAspectDesigner.BuildDomain(35333);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78788)] = ImageOptionsAspectDesigner.BuildDomain(35338);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78792)] = ImageOptionsAspectDesigner.BuildDomain(35351);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78796)] = ImageOptionsAspectDesigner.BuildDomain(35364);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78800)] = ImageOptionsAspectDesigner.BuildDomain(35383);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78804)] = ImageOptionsAspectDesigner.BuildDomain(35412);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78808)] = ImageOptionsAspectDesigner.BuildDomain(35431);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78812)] = ImageOptionsAspectDesigner.BuildDomain(35444);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78816)] = ImageOptionsAspectDesigner.BuildDomain(35473);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78820)] = ImageOptionsAspectDesigner.BuildDomain(35498);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78824)] = ImageOptionsAspectDesigner.BuildDomain(35525);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78828)] = ImageOptionsAspectDesigner.BuildDomain(35554);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78832)] = ImageOptionsAspectDesigner.BuildDomain(35571);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78836)] = ImageOptionsAspectDesigner.BuildDomain(35594);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78840)] = ImageOptionsAspectDesigner.BuildDomain(35619);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78844)] = ImageOptionsAspectDesigner.BuildDomain(35630);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78848)] = ImageOptionsAspectDesigner.BuildDomain(35641);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78852)] = ImageOptionsAspectDesigner.BuildDomain(35662);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78856)] = ImageOptionsAspectDesigner.BuildDomain(35673);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78860)] = ImageOptionsAspectDesigner.BuildDomain(35686);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78864)] = ImageOptionsAspectDesigner.BuildDomain(35697);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78868)] = ImageOptionsAspectDesigner.BuildDomain(35716);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78872)] = ImageOptionsAspectDesigner.BuildDomain(35733);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78876)] = ImageOptionsAspectDesigner.BuildDomain(35742);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78880)] = ImageOptionsAspectDesigner.BuildDomain(35757);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78884)] = ImageOptionsAspectDesigner.BuildDomain(35782);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78888)] = ImageOptionsAspectDesigner.BuildDomain(35795);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78892)] = ImageOptionsAspectDesigner.BuildDomain(35806);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78896)] = ImageOptionsAspectDesigner.BuildDomain(35819);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78900)] = ImageOptionsAspectDesigner.BuildDomain(35824);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78904)] = ImageOptionsAspectDesigner.BuildDomain(35847);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78908)] = ImageOptionsAspectDesigner.BuildDomain(35860);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78912)] = ImageOptionsAspectDesigner.BuildDomain(35873);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78916)] = ImageOptionsAspectDesigner.BuildDomain(35878);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78920)] = ImageOptionsAspectDesigner.BuildDomain(35903);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78924)] = ImageOptionsAspectDesigner.BuildDomain(35908);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78928)] = ImageOptionsAspectDesigner.BuildDomain(35925);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78932)] = ImageOptionsAspectDesigner.BuildDomain(35938);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78936)] = ImageOptionsAspectDesigner.BuildDomain(35951);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78940)] = ImageOptionsAspectDesigner.BuildDomain(35956);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78944)] = ImageOptionsAspectDesigner.BuildDomain(35977);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78948)] = ImageOptionsAspectDesigner.BuildDomain(36000);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78952)] = ImageOptionsAspectDesigner.BuildDomain(36021);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78956)] = ImageOptionsAspectDesigner.BuildDomain(36026);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78960)] = ImageOptionsAspectDesigner.BuildDomain(36045);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78964)] = ImageOptionsAspectDesigner.BuildDomain(36052);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78968)] = ImageOptionsAspectDesigner.BuildDomain(36067);
            // Slot key 78972 is the 158th assignment: (78972 − 78344) / 4 + 1 = 158. The same
            // formula gives the position in the sequence for any slot key shown here.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78972)] = ImageOptionsAspectDesigner.BuildDomain(36086);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78976)] = ImageOptionsAspectDesigner.BuildDomain(36097);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78980)] = ImageOptionsAspectDesigner.BuildDomain(36118);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78984)] = ImageOptionsAspectDesigner.BuildDomain(36131);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78988)] = ImageOptionsAspectDesigner.BuildDomain(36150);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78992)] = ImageOptionsAspectDesigner.BuildDomain(36163);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(78996)] = ImageOptionsAspectDesigner.BuildDomain(36174);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79000)] = ImageOptionsAspectDesigner.BuildDomain(36201);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79004)] = ImageOptionsAspectDesigner.BuildDomain(36224);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79008)] = ImageOptionsAspectDesigner.BuildDomain(36245);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79012)] = ImageOptionsAspectDesigner.BuildDomain(36256);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79016)] = ImageOptionsAspectDesigner.BuildDomain(36263);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79020)] = ImageOptionsAspectDesigner.BuildDomain(36280);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79024)] = ImageOptionsAspectDesigner.BuildDomain(36307);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79028)] = ImageOptionsAspectDesigner.BuildDomain(36326);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79032)] = ImageOptionsAspectDesigner.BuildDomain(36339);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79036)] = ImageOptionsAspectDesigner.BuildDomain(36362);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79040)] = ImageOptionsAspectDesigner.BuildDomain(36381);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79044)] = ImageOptionsAspectDesigner.BuildDomain(36394);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79048)] = ImageOptionsAspectDesigner.BuildDomain(36405);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79052)] = ImageOptionsAspectDesigner.BuildDomain(36418);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79056)] = ImageOptionsAspectDesigner.BuildDomain(36435);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79060)] = ImageOptionsAspectDesigner.BuildDomain(36448);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79064)] = ImageOptionsAspectDesigner.BuildDomain(36471);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79068)] = ImageOptionsAspectDesigner.BuildDomain(36490);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79072)] = ImageOptionsAspectDesigner.BuildDomain(36503);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79076)] = ImageOptionsAspectDesigner.BuildDomain(36516);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79080)] = ImageOptionsAspectDesigner.BuildDomain(36539);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79084)] = ImageOptionsAspectDesigner.BuildDomain(36558);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79088)] = ImageOptionsAspectDesigner.BuildDomain(36571);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79092)] = ImageOptionsAspectDesigner.BuildDomain(36584);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79096)] = ImageOptionsAspectDesigner.BuildDomain(36597);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79100)] = ImageOptionsAspectDesigner.BuildDomain(36620);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79104)] = ImageOptionsAspectDesigner.BuildDomain(36639);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79108)] = ImageOptionsAspectDesigner.BuildDomain(36652);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79112)] = ImageOptionsAspectDesigner.BuildDomain(36665);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79116)] = ImageOptionsAspectDesigner.BuildDomain(36678);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79120)] = ImageOptionsAspectDesigner.BuildDomain(36691);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79124)] = ImageOptionsAspectDesigner.BuildDomain(36714);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79128)] = ImageOptionsAspectDesigner.BuildDomain(36733);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79132)] = ImageOptionsAspectDesigner.BuildDomain(36746);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79136)] = ImageOptionsAspectDesigner.BuildDomain(36759);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79140)] = ImageOptionsAspectDesigner.BuildDomain(36778);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79144)] = ImageOptionsAspectDesigner.BuildDomain(36791);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79148)] = ImageOptionsAspectDesigner.BuildDomain(36804);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79152)] = ImageOptionsAspectDesigner.BuildDomain(36827);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79156)] = ImageOptionsAspectDesigner.BuildDomain(36846);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79160)] = ImageOptionsAspectDesigner.BuildDomain(36859);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79164)] = ImageOptionsAspectDesigner.BuildDomain(36870);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79168)] = ImageOptionsAspectDesigner.BuildDomain(36883);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79172)] = ImageOptionsAspectDesigner.BuildDomain(36900);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79176)] = ImageOptionsAspectDesigner.BuildDomain(36913);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79180)] = ImageOptionsAspectDesigner.BuildDomain(36936);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79184)] = ImageOptionsAspectDesigner.BuildDomain(36955);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79188)] = ImageOptionsAspectDesigner.BuildDomain(36968);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79192)] = ImageOptionsAspectDesigner.BuildDomain(36981);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79196)] = ImageOptionsAspectDesigner.BuildDomain(37004);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79200)] = ImageOptionsAspectDesigner.BuildDomain(37023);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79204)] = ImageOptionsAspectDesigner.BuildDomain(37036);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79208)] = ImageOptionsAspectDesigner.BuildDomain(37049);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79212)] = ImageOptionsAspectDesigner.BuildDomain(37062);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79216)] = ImageOptionsAspectDesigner.BuildDomain(37085);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79220)] = ImageOptionsAspectDesigner.BuildDomain(37104);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79224)] = ImageOptionsAspectDesigner.BuildDomain(37117);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79228)] = ImageOptionsAspectDesigner.BuildDomain(37130);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79232)] = ImageOptionsAspectDesigner.BuildDomain(37143);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79236)] = ImageOptionsAspectDesigner.BuildDomain(37156);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79240)] = ImageOptionsAspectDesigner.BuildDomain(37179);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79244)] = ImageOptionsAspectDesigner.BuildDomain(37198);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79248)] = ImageOptionsAspectDesigner.BuildDomain(37211);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79252)] = ImageOptionsAspectDesigner.BuildDomain(37224);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79256)] = ImageOptionsAspectDesigner.BuildDomain(37243);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79260)] = ImageOptionsAspectDesigner.BuildDomain(37256);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79264)] = ImageOptionsAspectDesigner.BuildDomain(37279);
            // The value keys widen their spacing around here (37279, 37314, 37343), but each is
            // still used exactly as given, one BuildDomain call per slot.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79268)] = ImageOptionsAspectDesigner.BuildDomain(37314);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79272)] = ImageOptionsAspectDesigner.BuildDomain(37343);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79276)] = ImageOptionsAspectDesigner.BuildDomain(37372);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79280)] = ImageOptionsAspectDesigner.BuildDomain(37401);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79284)] = ImageOptionsAspectDesigner.BuildDomain(37422);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79288)] = ImageOptionsAspectDesigner.BuildDomain(37457);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79292)] = ImageOptionsAspectDesigner.BuildDomain(37494);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79296)] = ImageOptionsAspectDesigner.BuildDomain(37523);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79300)] = ImageOptionsAspectDesigner.BuildDomain(37552);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79304)] = ImageOptionsAspectDesigner.BuildDomain(37577);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79308)] = ImageOptionsAspectDesigner.BuildDomain(37600);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79312)] = ImageOptionsAspectDesigner.BuildDomain(37623);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79316)] = ImageOptionsAspectDesigner.BuildDomain(37650);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79320)] = ImageOptionsAspectDesigner.BuildDomain(37675);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79324)] = ImageOptionsAspectDesigner.BuildDomain(37700);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79328)] = ImageOptionsAspectDesigner.BuildDomain(37723);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79332)] = ImageOptionsAspectDesigner.BuildDomain(37750);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79336)] = ImageOptionsAspectDesigner.BuildDomain(37777);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79340)] = ImageOptionsAspectDesigner.BuildDomain(37802);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79344)] = ImageOptionsAspectDesigner.BuildDomain(37829);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79348)] = ImageOptionsAspectDesigner.BuildDomain(37868);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79352)] = ImageOptionsAspectDesigner.BuildDomain(37897);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79356)] = ImageOptionsAspectDesigner.BuildDomain(37924);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79360)] = ImageOptionsAspectDesigner.BuildDomain(37943);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79364)] = ImageOptionsAspectDesigner.BuildDomain(37962);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79368)] = ImageOptionsAspectDesigner.BuildDomain(37987);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79372)] = ImageOptionsAspectDesigner.BuildDomain(38006);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79376)] = ImageOptionsAspectDesigner.BuildDomain(38025);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79380)] = ImageOptionsAspectDesigner.BuildDomain(38044);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79384)] = ImageOptionsAspectDesigner.BuildDomain(38063);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79388)] = ImageOptionsAspectDesigner.BuildDomain(38082);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79392)] = ImageOptionsAspectDesigner.BuildDomain(38101);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79396)] = ImageOptionsAspectDesigner.BuildDomain(38120);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79400)] = ImageOptionsAspectDesigner.BuildDomain(38139);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79404)] = ImageOptionsAspectDesigner.BuildDomain(38158);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79408)] = ImageOptionsAspectDesigner.BuildDomain(38177);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79412)] = ImageOptionsAspectDesigner.BuildDomain(38182);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79416)] = ImageOptionsAspectDesigner.BuildDomain(38189);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79420)] = ImageOptionsAspectDesigner.BuildDomain(38196);
            // Value keys 38196, 38231 and 38268 follow each other on these lines; none of them is
            // reused elsewhere in this table. The few keys that break the rising order appear only
            // once each within this constructor.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79424)] = ImageOptionsAspectDesigner.BuildDomain(38231);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79428)] = ImageOptionsAspectDesigner.BuildDomain(38268);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79432)] = ImageOptionsAspectDesigner.BuildDomain(38299);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79436)] = ImageOptionsAspectDesigner.BuildDomain(38328);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79440)] = ImageOptionsAspectDesigner.BuildDomain(38349);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79444)] = ImageOptionsAspectDesigner.BuildDomain(38362);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79448)] = ImageOptionsAspectDesigner.BuildDomain(38375);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79452)] = ImageOptionsAspectDesigner.BuildDomain(38388);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79456)] = ImageOptionsAspectDesigner.BuildDomain(38401);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79460)] = ImageOptionsAspectDesigner.BuildDomain(38414);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79464)] = ImageOptionsAspectDesigner.BuildDomain(38427);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79468)] = ImageOptionsAspectDesigner.BuildDomain(38440);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79472)] = ImageOptionsAspectDesigner.BuildDomain(38453);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79476)] = ImageOptionsAspectDesigner.BuildDomain(38466);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79480)] = ImageOptionsAspectDesigner.BuildDomain(38479);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79484)] = ImageOptionsAspectDesigner.BuildDomain(38492);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79488)] = ImageOptionsAspectDesigner.BuildDomain(38505);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79492)] = ImageOptionsAspectDesigner.BuildDomain(38518);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79496)] = ImageOptionsAspectDesigner.BuildDomain(38531);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79500)] = ImageOptionsAspectDesigner.BuildDomain(38544);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79504)] = ImageOptionsAspectDesigner.BuildDomain(38557);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79508)] = ImageOptionsAspectDesigner.BuildDomain(38570);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79512)] = ImageOptionsAspectDesigner.BuildDomain(38583);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79516)] = ImageOptionsAspectDesigner.BuildDomain(38596);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79520)] = ImageOptionsAspectDesigner.BuildDomain(38609);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79524)] = ImageOptionsAspectDesigner.BuildDomain(38622);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79528)] = ImageOptionsAspectDesigner.BuildDomain(38635);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79532)] = ImageOptionsAspectDesigner.BuildDomain(38648);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79536)] = ImageOptionsAspectDesigner.BuildDomain(38661);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79540)] = ImageOptionsAspectDesigner.BuildDomain(38674);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79544)] = ImageOptionsAspectDesigner.BuildDomain(38687);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79548)] = ImageOptionsAspectDesigner.BuildDomain(38714);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79552)] = ImageOptionsAspectDesigner.BuildDomain(38733);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79556)] = ImageOptionsAspectDesigner.BuildDomain(38746);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79560)] = ImageOptionsAspectDesigner.BuildDomain(38767);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79564)] = ImageOptionsAspectDesigner.BuildDomain(38798);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79568)] = ImageOptionsAspectDesigner.BuildDomain(38823);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79572)] = ImageOptionsAspectDesigner.BuildDomain(38846);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79576)] = ImageOptionsAspectDesigner.BuildDomain(38869);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79580)] = ImageOptionsAspectDesigner.BuildDomain(38892);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79584)] = ImageOptionsAspectDesigner.BuildDomain(38919);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79588)] = ImageOptionsAspectDesigner.BuildDomain(38940);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79592)] = ImageOptionsAspectDesigner.BuildDomain(38961);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79596)] = ImageOptionsAspectDesigner.BuildDomain(38990);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79600)] = ImageOptionsAspectDesigner.BuildDomain(39013);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79604)] = ImageOptionsAspectDesigner.BuildDomain(39034);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79608)] = ImageOptionsAspectDesigner.BuildDomain(39063);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79612)] = ImageOptionsAspectDesigner.BuildDomain(39086);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79616)] = ImageOptionsAspectDesigner.BuildDomain(39105);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79620)] = ImageOptionsAspectDesigner.BuildDomain(39130);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79624)] = ImageOptionsAspectDesigner.BuildDomain(39165);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79628)] = ImageOptionsAspectDesigner.BuildDomain(39184);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79632)] = ImageOptionsAspectDesigner.BuildDomain(39209);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79636)] = ImageOptionsAspectDesigner.BuildDomain(39232);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79640)] = ImageOptionsAspectDesigner.BuildDomain(39257);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79644)] = ImageOptionsAspectDesigner.BuildDomain(39274);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79648)] = ImageOptionsAspectDesigner.BuildDomain(39293);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79652)] = ImageOptionsAspectDesigner.BuildDomain(39318);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79656)] = ImageOptionsAspectDesigner.BuildDomain(39343);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79660)] = ImageOptionsAspectDesigner.BuildDomain(39368);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79664)] = ImageOptionsAspectDesigner.BuildDomain(39391);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79668)] = ImageOptionsAspectDesigner.BuildDomain(39418);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79672)] = ImageOptionsAspectDesigner.BuildDomain(39445);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79676)] = ImageOptionsAspectDesigner.BuildDomain(39470);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79680)] = ImageOptionsAspectDesigner.BuildDomain(39495);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79684)] = ImageOptionsAspectDesigner.BuildDomain(39518);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79688)] = ImageOptionsAspectDesigner.BuildDomain(39541);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79692)] = ImageOptionsAspectDesigner.BuildDomain(39568);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79696)] = ImageOptionsAspectDesigner.BuildDomain(39593);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79700)] = ImageOptionsAspectDesigner.BuildDomain(39618);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79704)] = ImageOptionsAspectDesigner.BuildDomain(39641);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79708)] = ImageOptionsAspectDesigner.BuildDomain(39668);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79712)] = ImageOptionsAspectDesigner.BuildDomain(39695);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79716)] = ImageOptionsAspectDesigner.BuildDomain(39720);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79720)] = ImageOptionsAspectDesigner.BuildDomain(39745);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79724)] = ImageOptionsAspectDesigner.BuildDomain(39774);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79728)] = ImageOptionsAspectDesigner.BuildDomain(39803);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79732)] = ImageOptionsAspectDesigner.BuildDomain(39830);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79736)] = ImageOptionsAspectDesigner.BuildDomain(39853);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79740)] = ImageOptionsAspectDesigner.BuildDomain(39876);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79744)] = ImageOptionsAspectDesigner.BuildDomain(39909);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79748)] = ImageOptionsAspectDesigner.BuildDomain(39932);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79752)] = ImageOptionsAspectDesigner.BuildDomain(39961);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79756)] = ImageOptionsAspectDesigner.BuildDomain(39982);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79760)] = ImageOptionsAspectDesigner.BuildDomain(39997);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79764)] = ImageOptionsAspectDesigner.BuildDomain(40024);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79768)] = ImageOptionsAspectDesigner.BuildDomain(40047);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79772)] = ImageOptionsAspectDesigner.BuildDomain(40070);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79776)] = ImageOptionsAspectDesigner.BuildDomain(40103);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79780)] = ImageOptionsAspectDesigner.BuildDomain(40132);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79784)] = ImageOptionsAspectDesigner.BuildDomain(40155);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79788)] = ImageOptionsAspectDesigner.BuildDomain(40178);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79792)] = ImageOptionsAspectDesigner.BuildDomain(40211);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79796)] = ImageOptionsAspectDesigner.BuildDomain(40240);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79800)] = ImageOptionsAspectDesigner.BuildDomain(40257);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79804)] = ImageOptionsAspectDesigner.BuildDomain(40280);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79808)] = ImageOptionsAspectDesigner.BuildDomain(40303);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79812)] = ImageOptionsAspectDesigner.BuildDomain(40326);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79816)] = ImageOptionsAspectDesigner.BuildDomain(40359);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79820)] = ImageOptionsAspectDesigner.BuildDomain(40382);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79824)] = ImageOptionsAspectDesigner.BuildDomain(40411);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79828)] = ImageOptionsAspectDesigner.BuildDomain(40426);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79832)] = ImageOptionsAspectDesigner.BuildDomain(40449);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79836)] = ImageOptionsAspectDesigner.BuildDomain(40472);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79840)] = ImageOptionsAspectDesigner.BuildDomain(40495);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79844)] = ImageOptionsAspectDesigner.BuildDomain(40528);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79848)] = ImageOptionsAspectDesigner.BuildDomain(40557);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79852)] = ImageOptionsAspectDesigner.BuildDomain(40580);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79856)] = ImageOptionsAspectDesigner.BuildDomain(40601);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79860)] = ImageOptionsAspectDesigner.BuildDomain(40630);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79864)] = ImageOptionsAspectDesigner.BuildDomain(40637);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79868)] = ImageOptionsAspectDesigner.BuildDomain(40652);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79872)] = ImageOptionsAspectDesigner.BuildDomain(40667);
            // Value key 19631 is another of the out-of-sequence BuildDomain arguments; the slot
            // key 79876 still follows the step of 4.
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79876)] = ImageOptionsAspectDesigner.BuildDomain(19631);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79880)] = ImageOptionsAspectDesigner.BuildDomain(40682);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79884)] = ImageOptionsAspectDesigner.BuildDomain(40691);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79888)] = ImageOptionsAspectDesigner.BuildDomain(40700);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79892)] = ImageOptionsAspectDesigner.BuildDomain(40711);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79896)] = ImageOptionsAspectDesigner.BuildDomain(40724);
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79900)] = ImageOptionsAspectDesigner.BuildDomain(40739);
            // Last assignment: slot key 79904 gives (79904 − 78344) / 4 + 1 = 391 assignments in
            // total. Whether that covers every slot depends on the length returned by
            // HideSolution(78340).
            dispatcherCast[PaneScopeAspectDesigner.HideSolution(79904)] = ImageOptionsAspectDesigner.BuildDomain(40750);
            // The table is published only after all 391 assignments have run, so queryHeader goes
            // straight from null to the filled array. No other code in this constructor reads it
            // in between.
            queryHeader = dispatcherCast;
        }
    }
}
