/*
 * Builds a character-to-integer lookup table for the partial DriveContext class inside one private
 * static method. FreeCommand puts a new Dictionary<char, int> into the static field addressSet and
 * then fills it with 315 indexer assignments. Each assignment takes its key and its value from two
 * calls to PaneScopeAspectDesigner.HideSolution with fixed integer arguments. The arguments climb
 * by 8 from one assignment to the next, and the value argument is always the key argument plus 4,
 * so every argument follows from one arithmetic run starting at 1357941. The field is replaced
 * before any entry goes in, so other code in the class sees the complete table only after
 * FreeCommand has returned.
 */
namespace MivaFen.Inspector
{
    using System.Windows.Forms;

    partial class DriveContext
    {
        /// <summary>
        /// Takes no parameters and returns nothing. Its only effects are the new object left in
        /// addressSet and whatever the 630 HideSolution calls do. Because it is private and static,
        /// only code inside DriveContext's own parts can call it, and it needs no instance. Each
        /// call builds a brand-new table and repeats every HideSolution call. Nothing here checks
        /// whether the table already exists, so a second call rebuilds it and drops the first
        /// dictionary.
        /// </summary>
        private static void FreeCommand()
        {
            // The empty dictionary is stored in the field before the first entry is added, so
            // addressSet holds a partly filled table for the whole run of this method. If any
            // HideSolution call or char conversion below throws, the method stops there and the
            // field keeps only the entries added up to that point. A reference taken to the
            // previous dictionary still shows the old contents, because a new object is created
            // instead of clearing the old one. No capacity is given, so the dictionary grows as
            // entries arrive.
            addressSet = new System.Collections.Generic.Dictionary<char, int>();
            // Every line below has this shape: the key is the result of HideSolution on one
            // argument, cast to char, and the value is the result of HideSolution on that argument
            // plus 4. C# evaluates the index expression before the right-hand side, so the key
            // call always runs before the value call, and the calls across the method run in
            // strictly ascending argument order. In an unchecked context the cast keeps only the
            // low 16 bits of an int. Under checked arithmetic, a result outside the char range
            // throws OverflowException instead.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357941)] = PaneScopeAspectDesigner.HideSolution(1357945);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357949)] = PaneScopeAspectDesigner.HideSolution(1357953);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357957)] = PaneScopeAspectDesigner.HideSolution(1357961);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357965)] = PaneScopeAspectDesigner.HideSolution(1357969);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357973)] = PaneScopeAspectDesigner.HideSolution(1357977);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357981)] = PaneScopeAspectDesigner.HideSolution(1357985);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357989)] = PaneScopeAspectDesigner.HideSolution(1357993);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1357997)] = PaneScopeAspectDesigner.HideSolution(1358001);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358005)] = PaneScopeAspectDesigner.HideSolution(1358009);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358013)] = PaneScopeAspectDesigner.HideSolution(1358017);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358021)] = PaneScopeAspectDesigner.HideSolution(1358025);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358029)] = PaneScopeAspectDesigner.HideSolution(1358033);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358037)] = PaneScopeAspectDesigner.HideSolution(1358041);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358045)] = PaneScopeAspectDesigner.HideSolution(1358049);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358053)] = PaneScopeAspectDesigner.HideSolution(1358057);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358061)] = PaneScopeAspectDesigner.HideSolution(1358065);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358069)] = PaneScopeAspectDesigner.HideSolution(1358073);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358077)] = PaneScopeAspectDesigner.HideSolution(1358081);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358085)] = PaneScopeAspectDesigner.HideSolution(1358089);
            // Worked position: counting the first assignment as entry 0, this is entry 19. Its key
            // argument is 1357941 + 19 × 8 = 1358093 and its value argument is 1358097. Any
            // entry's arguments can be checked against that formula when editing the table.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358093)] = PaneScopeAspectDesigner.HideSolution(1358097);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358101)] = PaneScopeAspectDesigner.HideSolution(1358105);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358109)] = PaneScopeAspectDesigner.HideSolution(1358113);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358117)] = PaneScopeAspectDesigner.HideSolution(1358121);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358125)] = PaneScopeAspectDesigner.HideSolution(1358129);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358133)] = PaneScopeAspectDesigner.HideSolution(1358137);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358141)] = PaneScopeAspectDesigner.HideSolution(1358145);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358149)] = PaneScopeAspectDesigner.HideSolution(1358153);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358157)] = PaneScopeAspectDesigner.HideSolution(1358161);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358165)] = PaneScopeAspectDesigner.HideSolution(1358169);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358173)] = PaneScopeAspectDesigner.HideSolution(1358177);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358181)] = PaneScopeAspectDesigner.HideSolution(1358185);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358189)] = PaneScopeAspectDesigner.HideSolution(1358193);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358197)] = PaneScopeAspectDesigner.HideSolution(1358201);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358205)] = PaneScopeAspectDesigner.HideSolution(1358209);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358213)] = PaneScopeAspectDesigner.HideSolution(1358217);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358221)] = PaneScopeAspectDesigner.HideSolution(1358225);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358229)] = PaneScopeAspectDesigner.HideSolution(1358233);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358237)] = PaneScopeAspectDesigner.HideSolution(1358241);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358245)] = PaneScopeAspectDesigner.HideSolution(1358249);
            // Entry 39 in the run: 1357941 + 39 × 8 = 1357941 + 312 = 1358253 for the key call and
            // 1358257 for the value call. Moving a line to another position leaves its arguments,
            // and therefore its key and value, unchanged. What changes is the order in which
            // HideSolution is called.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358253)] = PaneScopeAspectDesigner.HideSolution(1358257);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358261)] = PaneScopeAspectDesigner.HideSolution(1358265);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358269)] = PaneScopeAspectDesigner.HideSolution(1358273);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358277)] = PaneScopeAspectDesigner.HideSolution(1358281);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358285)] = PaneScopeAspectDesigner.HideSolution(1358289);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358293)] = PaneScopeAspectDesigner.HideSolution(1358297);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358301)] = PaneScopeAspectDesigner.HideSolution(1358305);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358309)] = PaneScopeAspectDesigner.HideSolution(1358313);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358317)] = PaneScopeAspectDesigner.HideSolution(1358321);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358325)] = PaneScopeAspectDesigner.HideSolution(1358329);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358333)] = PaneScopeAspectDesigner.HideSolution(1358337);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358341)] = PaneScopeAspectDesigner.HideSolution(1358345);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358349)] = PaneScopeAspectDesigner.HideSolution(1358353);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358357)] = PaneScopeAspectDesigner.HideSolution(1358361);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358365)] = PaneScopeAspectDesigner.HideSolution(1358369);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358373)] = PaneScopeAspectDesigner.HideSolution(1358377);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358381)] = PaneScopeAspectDesigner.HideSolution(1358385);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358389)] = PaneScopeAspectDesigner.HideSolution(1358393);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358397)] = PaneScopeAspectDesigner.HideSolution(1358401);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358405)] = PaneScopeAspectDesigner.HideSolution(1358409);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358413)] = PaneScopeAspectDesigner.HideSolution(1358417);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358421)] = PaneScopeAspectDesigner.HideSolution(1358425);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358429)] = PaneScopeAspectDesigner.HideSolution(1358433);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358437)] = PaneScopeAspectDesigner.HideSolution(1358441);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358445)] = PaneScopeAspectDesigner.HideSolution(1358449);
            // Which line wins a key collision depends only on textual order, because later indexer
            // assignments replace earlier ones. Reordering lines can therefore change the stored
            // value for a shared char, even though every argument stays the same.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358453)] = PaneScopeAspectDesigner.HideSolution(1358457);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358461)] = PaneScopeAspectDesigner.HideSolution(1358465);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358469)] = PaneScopeAspectDesigner.HideSolution(1358473);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358477)] = PaneScopeAspectDesigner.HideSolution(1358481);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358485)] = PaneScopeAspectDesigner.HideSolution(1358489);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358493)] = PaneScopeAspectDesigner.HideSolution(1358497);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358501)] = PaneScopeAspectDesigner.HideSolution(1358505);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358509)] = PaneScopeAspectDesigner.HideSolution(1358513);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358517)] = PaneScopeAspectDesigner.HideSolution(1358521);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358525)] = PaneScopeAspectDesigner.HideSolution(1358529);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358533)] = PaneScopeAspectDesigner.HideSolution(1358537);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358541)] = PaneScopeAspectDesigner.HideSolution(1358545);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358549)] = PaneScopeAspectDesigner.HideSolution(1358553);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358557)] = PaneScopeAspectDesigner.HideSolution(1358561);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358565)] = PaneScopeAspectDesigner.HideSolution(1358569);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358573)] = PaneScopeAspectDesigner.HideSolution(1358577);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358581)] = PaneScopeAspectDesigner.HideSolution(1358585);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358589)] = PaneScopeAspectDesigner.HideSolution(1358593);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358597)] = PaneScopeAspectDesigner.HideSolution(1358601);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358605)] = PaneScopeAspectDesigner.HideSolution(1358609);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358613)] = PaneScopeAspectDesigner.HideSolution(1358617);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358621)] = PaneScopeAspectDesigner.HideSolution(1358625);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358629)] = PaneScopeAspectDesigner.HideSolution(1358633);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358637)] = PaneScopeAspectDesigner.HideSolution(1358641);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358645)] = PaneScopeAspectDesigner.HideSolution(1358649);
            // Entry 89: 1357941 + 89 × 8 = 1357941 + 712 = 1358653 as the key argument, with
            // 1358657 for the value. No argument repeats anywhere in the method, because each line
            // adds 8 and the value offset of 4 falls between two key arguments. Any repeated key
            // therefore comes from HideSolution results, not from reused arguments.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358653)] = PaneScopeAspectDesigner.HideSolution(1358657);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358661)] = PaneScopeAspectDesigner.HideSolution(1358665);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358669)] = PaneScopeAspectDesigner.HideSolution(1358673);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358677)] = PaneScopeAspectDesigner.HideSolution(1358681);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358685)] = PaneScopeAspectDesigner.HideSolution(1358689);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358693)] = PaneScopeAspectDesigner.HideSolution(1358697);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358701)] = PaneScopeAspectDesigner.HideSolution(1358705);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358709)] = PaneScopeAspectDesigner.HideSolution(1358713);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358717)] = PaneScopeAspectDesigner.HideSolution(1358721);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358725)] = PaneScopeAspectDesigner.HideSolution(1358729);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358733)] = PaneScopeAspectDesigner.HideSolution(1358737);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358741)] = PaneScopeAspectDesigner.HideSolution(1358745);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358749)] = PaneScopeAspectDesigner.HideSolution(1358753);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358757)] = PaneScopeAspectDesigner.HideSolution(1358761);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358765)] = PaneScopeAspectDesigner.HideSolution(1358769);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358773)] = PaneScopeAspectDesigner.HideSolution(1358777);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358781)] = PaneScopeAspectDesigner.HideSolution(1358785);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358789)] = PaneScopeAspectDesigner.HideSolution(1358793);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358797)] = PaneScopeAspectDesigner.HideSolution(1358801);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358805)] = PaneScopeAspectDesigner.HideSolution(1358809);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358813)] = PaneScopeAspectDesigner.HideSolution(1358817);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358821)] = PaneScopeAspectDesigner.HideSolution(1358825);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358829)] = PaneScopeAspectDesigner.HideSolution(1358833);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358837)] = PaneScopeAspectDesigner.HideSolution(1358841);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358845)] = PaneScopeAspectDesigner.HideSolution(1358849);
            // The stored int is whatever HideSolution returns for the value argument, kept without
            // range checks or conversion. The char cast applies only to the key side.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358853)] = PaneScopeAspectDesigner.HideSolution(1358857);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358861)] = PaneScopeAspectDesigner.HideSolution(1358865);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358869)] = PaneScopeAspectDesigner.HideSolution(1358873);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358877)] = PaneScopeAspectDesigner.HideSolution(1358881);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358885)] = PaneScopeAspectDesigner.HideSolution(1358889);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358893)] = PaneScopeAspectDesigner.HideSolution(1358897);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358901)] = PaneScopeAspectDesigner.HideSolution(1358905);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358909)] = PaneScopeAspectDesigner.HideSolution(1358913);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358917)] = PaneScopeAspectDesigner.HideSolution(1358921);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358925)] = PaneScopeAspectDesigner.HideSolution(1358929);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358933)] = PaneScopeAspectDesigner.HideSolution(1358937);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358941)] = PaneScopeAspectDesigner.HideSolution(1358945);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358949)] = PaneScopeAspectDesigner.HideSolution(1358953);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358957)] = PaneScopeAspectDesigner.HideSolution(1358961);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358965)] = PaneScopeAspectDesigner.HideSolution(1358969);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358973)] = PaneScopeAspectDesigner.HideSolution(1358977);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358981)] = PaneScopeAspectDesigner.HideSolution(1358985);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358989)] = PaneScopeAspectDesigner.HideSolution(1358993);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1358997)] = PaneScopeAspectDesigner.HideSolution(1359001);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359005)] = PaneScopeAspectDesigner.HideSolution(1359009);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359013)] = PaneScopeAspectDesigner.HideSolution(1359017);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359021)] = PaneScopeAspectDesigner.HideSolution(1359025);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359029)] = PaneScopeAspectDesigner.HideSolution(1359033);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359037)] = PaneScopeAspectDesigner.HideSolution(1359041);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359045)] = PaneScopeAspectDesigner.HideSolution(1359049);
            // Entry 139: 1357941 + 139 × 8 = 1357941 + 1112 = 1359053 and 1359057. The gap of 8
            // between lines and 4 within a line holds unbroken from the first assignment to the
            // last.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359053)] = PaneScopeAspectDesigner.HideSolution(1359057);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359061)] = PaneScopeAspectDesigner.HideSolution(1359065);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359069)] = PaneScopeAspectDesigner.HideSolution(1359073);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359077)] = PaneScopeAspectDesigner.HideSolution(1359081);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359085)] = PaneScopeAspectDesigner.HideSolution(1359089);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359093)] = PaneScopeAspectDesigner.HideSolution(1359097);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359101)] = PaneScopeAspectDesigner.HideSolution(1359105);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359109)] = PaneScopeAspectDesigner.HideSolution(1359113);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359117)] = PaneScopeAspectDesigner.HideSolution(1359121);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359125)] = PaneScopeAspectDesigner.HideSolution(1359129);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359133)] = PaneScopeAspectDesigner.HideSolution(1359137);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359141)] = PaneScopeAspectDesigner.HideSolution(1359145);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359149)] = PaneScopeAspectDesigner.HideSolution(1359153);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359157)] = PaneScopeAspectDesigner.HideSolution(1359161);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359165)] = PaneScopeAspectDesigner.HideSolution(1359169);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359173)] = PaneScopeAspectDesigner.HideSolution(1359177);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359181)] = PaneScopeAspectDesigner.HideSolution(1359185);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359189)] = PaneScopeAspectDesigner.HideSolution(1359193);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359197)] = PaneScopeAspectDesigner.HideSolution(1359201);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359205)] = PaneScopeAspectDesigner.HideSolution(1359209);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359213)] = PaneScopeAspectDesigner.HideSolution(1359217);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359221)] = PaneScopeAspectDesigner.HideSolution(1359225);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359229)] = PaneScopeAspectDesigner.HideSolution(1359233);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359237)] = PaneScopeAspectDesigner.HideSolution(1359241);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359245)] = PaneScopeAspectDesigner.HideSolution(1359249);
            // Dictionary enumeration order is not guaranteed to follow insertion order. Code that
            // walks addressSet cannot assume entries come back in the order of these lines.
            // Lookups by char are unaffected.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359253)] = PaneScopeAspectDesigner.HideSolution(1359257);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359261)] = PaneScopeAspectDesigner.HideSolution(1359265);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359269)] = PaneScopeAspectDesigner.HideSolution(1359273);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359277)] = PaneScopeAspectDesigner.HideSolution(1359281);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359285)] = PaneScopeAspectDesigner.HideSolution(1359289);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359293)] = PaneScopeAspectDesigner.HideSolution(1359297);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359301)] = PaneScopeAspectDesigner.HideSolution(1359305);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359309)] = PaneScopeAspectDesigner.HideSolution(1359313);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359317)] = PaneScopeAspectDesigner.HideSolution(1359321);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359325)] = PaneScopeAspectDesigner.HideSolution(1359329);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359333)] = PaneScopeAspectDesigner.HideSolution(1359337);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359341)] = PaneScopeAspectDesigner.HideSolution(1359345);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359349)] = PaneScopeAspectDesigner.HideSolution(1359353);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359357)] = PaneScopeAspectDesigner.HideSolution(1359361);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359365)] = PaneScopeAspectDesigner.HideSolution(1359369);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359373)] = PaneScopeAspectDesigner.HideSolution(1359377);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359381)] = PaneScopeAspectDesigner.HideSolution(1359385);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359389)] = PaneScopeAspectDesigner.HideSolution(1359393);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359397)] = PaneScopeAspectDesigner.HideSolution(1359401);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359405)] = PaneScopeAspectDesigner.HideSolution(1359409);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359413)] = PaneScopeAspectDesigner.HideSolution(1359417);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359421)] = PaneScopeAspectDesigner.HideSolution(1359425);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359429)] = PaneScopeAspectDesigner.HideSolution(1359433);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359437)] = PaneScopeAspectDesigner.HideSolution(1359441);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359445)] = PaneScopeAspectDesigner.HideSolution(1359449);
            // Entry 189: 1357941 + 1512 = 1359453 for the key and 1359457 for the value. A lookup
            // for a char that no line produced finds no entry, so the table covers at most the 315
            // chars these key calls yield.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359453)] = PaneScopeAspectDesigner.HideSolution(1359457);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359461)] = PaneScopeAspectDesigner.HideSolution(1359465);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359469)] = PaneScopeAspectDesigner.HideSolution(1359473);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359477)] = PaneScopeAspectDesigner.HideSolution(1359481);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359485)] = PaneScopeAspectDesigner.HideSolution(1359489);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359493)] = PaneScopeAspectDesigner.HideSolution(1359497);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359501)] = PaneScopeAspectDesigner.HideSolution(1359505);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359509)] = PaneScopeAspectDesigner.HideSolution(1359513);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359517)] = PaneScopeAspectDesigner.HideSolution(1359521);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359525)] = PaneScopeAspectDesigner.HideSolution(1359529);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359533)] = PaneScopeAspectDesigner.HideSolution(1359537);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359541)] = PaneScopeAspectDesigner.HideSolution(1359545);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359549)] = PaneScopeAspectDesigner.HideSolution(1359553);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359557)] = PaneScopeAspectDesigner.HideSolution(1359561);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359565)] = PaneScopeAspectDesigner.HideSolution(1359569);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359573)] = PaneScopeAspectDesigner.HideSolution(1359577);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359581)] = PaneScopeAspectDesigner.HideSolution(1359585);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359589)] = PaneScopeAspectDesigner.HideSolution(1359593);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359597)] = PaneScopeAspectDesigner.HideSolution(1359601);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359605)] = PaneScopeAspectDesigner.HideSolution(1359609);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359613)] = PaneScopeAspectDesigner.HideSolution(1359617);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359621)] = PaneScopeAspectDesigner.HideSolution(1359625);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359629)] = PaneScopeAspectDesigner.HideSolution(1359633);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359637)] = PaneScopeAspectDesigner.HideSolution(1359641);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359645)] = PaneScopeAspectDesigner.HideSolution(1359649);
            // Every value is computed while the method runs rather than fixed at compile time. The
            // table's contents therefore depend on HideSolution giving the same results each time
            // FreeCommand is called.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359653)] = PaneScopeAspectDesigner.HideSolution(1359657);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359661)] = PaneScopeAspectDesigner.HideSolution(1359665);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359669)] = PaneScopeAspectDesigner.HideSolution(1359673);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359677)] = PaneScopeAspectDesigner.HideSolution(1359681);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359685)] = PaneScopeAspectDesigner.HideSolution(1359689);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359693)] = PaneScopeAspectDesigner.HideSolution(1359697);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359701)] = PaneScopeAspectDesigner.HideSolution(1359705);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359709)] = PaneScopeAspectDesigner.HideSolution(1359713);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359717)] = PaneScopeAspectDesigner.HideSolution(1359721);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359725)] = PaneScopeAspectDesigner.HideSolution(1359729);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359733)] = PaneScopeAspectDesigner.HideSolution(1359737);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359741)] = PaneScopeAspectDesigner.HideSolution(1359745);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359749)] = PaneScopeAspectDesigner.HideSolution(1359753);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359757)] = PaneScopeAspectDesigner.HideSolution(1359761);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359765)] = PaneScopeAspectDesigner.HideSolution(1359769);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359773)] = PaneScopeAspectDesigner.HideSolution(1359777);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359781)] = PaneScopeAspectDesigner.HideSolution(1359785);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359789)] = PaneScopeAspectDesigner.HideSolution(1359793);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359797)] = PaneScopeAspectDesigner.HideSolution(1359801);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359805)] = PaneScopeAspectDesigner.HideSolution(1359809);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359813)] = PaneScopeAspectDesigner.HideSolution(1359817);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359821)] = PaneScopeAspectDesigner.HideSolution(1359825);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359829)] = PaneScopeAspectDesigner.HideSolution(1359833);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359837)] = PaneScopeAspectDesigner.HideSolution(1359841);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359845)] = PaneScopeAspectDesigner.HideSolution(1359849);
            // Entry 239: 1357941 + 239 × 8 = 1357941 + 1912 = 1359853 and 1359857. If HideSolution
            // depends on call order, the relevant order at this point is the 478 calls already
            // made by the lines above.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359853)] = PaneScopeAspectDesigner.HideSolution(1359857);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359861)] = PaneScopeAspectDesigner.HideSolution(1359865);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359869)] = PaneScopeAspectDesigner.HideSolution(1359873);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359877)] = PaneScopeAspectDesigner.HideSolution(1359881);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359885)] = PaneScopeAspectDesigner.HideSolution(1359889);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359893)] = PaneScopeAspectDesigner.HideSolution(1359897);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359901)] = PaneScopeAspectDesigner.HideSolution(1359905);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359909)] = PaneScopeAspectDesigner.HideSolution(1359913);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359917)] = PaneScopeAspectDesigner.HideSolution(1359921);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359925)] = PaneScopeAspectDesigner.HideSolution(1359929);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359933)] = PaneScopeAspectDesigner.HideSolution(1359937);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359941)] = PaneScopeAspectDesigner.HideSolution(1359945);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359949)] = PaneScopeAspectDesigner.HideSolution(1359953);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359957)] = PaneScopeAspectDesigner.HideSolution(1359961);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359965)] = PaneScopeAspectDesigner.HideSolution(1359969);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359973)] = PaneScopeAspectDesigner.HideSolution(1359977);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359981)] = PaneScopeAspectDesigner.HideSolution(1359985);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359989)] = PaneScopeAspectDesigner.HideSolution(1359993);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1359997)] = PaneScopeAspectDesigner.HideSolution(1360001);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360005)] = PaneScopeAspectDesigner.HideSolution(1360009);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360013)] = PaneScopeAspectDesigner.HideSolution(1360017);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360021)] = PaneScopeAspectDesigner.HideSolution(1360025);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360029)] = PaneScopeAspectDesigner.HideSolution(1360033);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360037)] = PaneScopeAspectDesigner.HideSolution(1360041);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360045)] = PaneScopeAspectDesigner.HideSolution(1360049);
            // Dictionary<char, int> uses the default equality for char, so keys match by exact
            // UTF-16 code unit. Two results that differ only above the low 16 bits become the same
            // key after an unchecked cast.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360053)] = PaneScopeAspectDesigner.HideSolution(1360057);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360061)] = PaneScopeAspectDesigner.HideSolution(1360065);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360069)] = PaneScopeAspectDesigner.HideSolution(1360073);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360077)] = PaneScopeAspectDesigner.HideSolution(1360081);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360085)] = PaneScopeAspectDesigner.HideSolution(1360089);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360093)] = PaneScopeAspectDesigner.HideSolution(1360097);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360101)] = PaneScopeAspectDesigner.HideSolution(1360105);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360109)] = PaneScopeAspectDesigner.HideSolution(1360113);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360117)] = PaneScopeAspectDesigner.HideSolution(1360121);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360125)] = PaneScopeAspectDesigner.HideSolution(1360129);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360133)] = PaneScopeAspectDesigner.HideSolution(1360137);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360141)] = PaneScopeAspectDesigner.HideSolution(1360145);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360149)] = PaneScopeAspectDesigner.HideSolution(1360153);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360157)] = PaneScopeAspectDesigner.HideSolution(1360161);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360165)] = PaneScopeAspectDesigner.HideSolution(1360169);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360173)] = PaneScopeAspectDesigner.HideSolution(1360177);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360181)] = PaneScopeAspectDesigner.HideSolution(1360185);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360189)] = PaneScopeAspectDesigner.HideSolution(1360193);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360197)] = PaneScopeAspectDesigner.HideSolution(1360201);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360205)] = PaneScopeAspectDesigner.HideSolution(1360209);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360213)] = PaneScopeAspectDesigner.HideSolution(1360217);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360221)] = PaneScopeAspectDesigner.HideSolution(1360225);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360229)] = PaneScopeAspectDesigner.HideSolution(1360233);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360237)] = PaneScopeAspectDesigner.HideSolution(1360241);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360245)] = PaneScopeAspectDesigner.HideSolution(1360249);
            // Entry 289: 1357941 + 289 × 8 = 1357941 + 2312 = 1360253 and 1360257. Twenty-five
            // assignments remain after this one.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360253)] = PaneScopeAspectDesigner.HideSolution(1360257);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360261)] = PaneScopeAspectDesigner.HideSolution(1360265);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360269)] = PaneScopeAspectDesigner.HideSolution(1360273);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360277)] = PaneScopeAspectDesigner.HideSolution(1360281);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360285)] = PaneScopeAspectDesigner.HideSolution(1360289);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360293)] = PaneScopeAspectDesigner.HideSolution(1360297);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360301)] = PaneScopeAspectDesigner.HideSolution(1360305);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360309)] = PaneScopeAspectDesigner.HideSolution(1360313);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360317)] = PaneScopeAspectDesigner.HideSolution(1360321);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360325)] = PaneScopeAspectDesigner.HideSolution(1360329);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360333)] = PaneScopeAspectDesigner.HideSolution(1360337);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360341)] = PaneScopeAspectDesigner.HideSolution(1360345);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360349)] = PaneScopeAspectDesigner.HideSolution(1360353);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360357)] = PaneScopeAspectDesigner.HideSolution(1360361);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360365)] = PaneScopeAspectDesigner.HideSolution(1360369);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360373)] = PaneScopeAspectDesigner.HideSolution(1360377);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360381)] = PaneScopeAspectDesigner.HideSolution(1360385);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360389)] = PaneScopeAspectDesigner.HideSolution(1360393);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360397)] = PaneScopeAspectDesigner.HideSolution(1360401);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360405)] = PaneScopeAspectDesigner.HideSolution(1360409);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360413)] = PaneScopeAspectDesigner.HideSolution(1360417);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360421)] = PaneScopeAspectDesigner.HideSolution(1360425);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360429)] = PaneScopeAspectDesigner.HideSolution(1360433);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360437)] = PaneScopeAspectDesigner.HideSolution(1360441);
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360445)] = PaneScopeAspectDesigner.HideSolution(1360449);
            // Last assignment, entry 314: 1357941 + 314 × 8 = 1357941 + 2512 = 1360453 for the key
            // and 1360457 for the value, giving 315 lines and 630 HideSolution calls in all. Only
            // after this line does addressSet hold the complete table. An entry appended in the
            // same pattern would use 1360461 and 1360465.
            addressSet[(char)PaneScopeAspectDesigner.HideSolution(1360453)] = PaneScopeAspectDesigner.HideSolution(1360457);
        }
    }
}
